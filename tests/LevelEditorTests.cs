/*
 * Exercises the level editor's LevelButton along three paths: slot editing and settings on a 6x6
 * grid, the random field generator, and a save of two buttons to a JSON file that is read back
 * into fresh buttons. The random field is checked as one connected tube network whose start and
 * finish open off the board. Each test calls Host.Reset first so state left by earlier tests
 * doesn't carry in. NewButton builds a button with every slot filled. Arms turns a slot's type and
 * orientation into an Up/Right/Down/Left bit mask indexed like di and dj, so a piece's openings
 * can be compared with its live neighbours.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The level editor's calls on a LevelButton, the random tube field and the level file.
    /// </summary>
    public class LevelEditorTests
    {
        /// <summary>
        /// Row and column steps indexed by the numeric value of Tube.Positions, which the checks
        /// take as 0 Up, 1 Right, 2 Down, 3 Left; rows grow downward, so Up is i - 1.
        /// </summary>
        static readonly int[] di = { -1, 0, 1, 0 }, dj = { 0, 1, 0, -1 }; // Up, Right, Down, Left

        // A map button as the editor holds one; InitSlots leaves the entries null, so fill them.
        static LevelButton NewButton(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.AddComponent<Animator>();
            if (parent != null)
                go.transform.parent = parent;
            var button = go.AddComponent<LevelButton>();
            button.InitSlots();
            // InitSlots only allocates the array, so every entry gets a default TubeEditorButton
            // here and later reads never meet null.
            for (int i = 0; i < button._slots.Length; i++)
                button._slots[i] = new TubeEditorButton();
            return button;
        }

        [Fact]
        public void EditingALevelChangesItsSlotsAndSettings()
        {
            Host.Reset();
            var go = new GameObject("1");
            go.AddComponent<Animator>();
            var b = go.AddComponent<LevelButton>();
            b.InitSlots();
            // InitSlots gives 36 entries, a 6x6 grid, all left null.
            Assert.Equal(36, b._slots.Length);
            Assert.All(b._slots, Assert.Null);
            var slots = b._slots;
            // A second InitSlots keeps the existing array instead of allocating a new one, so
            // slots set before it survive.
            b.InitSlots();
            Assert.Same(slots, b._slots);
            // Every slot gets non-default values so the next step proves that ResetSlots
            // overwrites existing entries and doesn't only fill nulls.
            for (int i = 0; i < 36; i++)
                b._slots[i] = new TubeEditorButton { tubeType = LevelButton.TubeItemType.Cross, isStart = true };

            b.ResetSlots();
            // ResetSlots also sets the size back to 6 by 6.
            Assert.Equal((6, 6), (b.width, b.height));
            Assert.All(b._slots, s => Assert.True(s.active && !s.isStart && !s.isFinish
                && s.tubeType == LevelButton.TubeItemType.Straight && s.orientation == Tube.Positions.Up));

            b.ToggleTube(1, 2);
            b.ToggleTube(4, 0);
            Assert.False(b.GetSlotActive(1, 2));
            // Slots are addressed (row, column) and stored row-major with width 6, so (4, 0) is
            // flat index 4 * 6 = 24.
            Assert.False(b.GetSlot(4 * 6).active);
            b.CountTubes();
            // CountTubes counts active slots: 36 minus the two toggled off gives 34, and toggling
            // (4, 0) again turns it back on for 35, so ToggleTube flips the slot rather than only
            // clearing it.
            Assert.Equal(34, b.tubesCount);
            b.ToggleTube(4, 0);
            b.CountTubes();
            Assert.Equal(35, b.tubesCount);

            var types = new List<LevelButton.TubeItemType>();
            var turns = new List<Tube.Positions>();
            // ChangeTube steps the type Straight, Curve, Side, Cross, Plug and wraps back to
            // Straight on the fifth call; RotateSlot turns clockwise and is back at Up after four
            // calls.
            for (int k = 0; k < 5; k++)
            {
                b.ChangeTube(2, 3);
                types.Add(b.GetSlot(2, 3).tubeType);
            }
            for (int k = 0; k < 4; k++)
            {
                b.RotateSlot(2, 3);
                turns.Add(b.GetSlot(2, 3).orientation);
            }
            Assert.Equal(new[] { LevelButton.TubeItemType.Curve, LevelButton.TubeItemType.Side, LevelButton.TubeItemType.Cross,
                LevelButton.TubeItemType.Plug, LevelButton.TubeItemType.Straight }, types);
            Assert.Equal(new[] { Tube.Positions.Right, Tube.Positions.Down, Tube.Positions.Left, Tube.Positions.Up }, turns);

            b.GetSlot(2, 3).tubeType = LevelButton.TubeItemType.Curve;
            b.GetSlot(2, 3).orientation = Tube.Positions.Left;
            b.GetSlot(0, 5).tubeType = LevelButton.TubeItemType.Cross;
            b.GetSlot(0, 5).orientation = Tube.Positions.Down;
            Assert.Equal("CurveLeft", b.GetSlotTextureString(2, 3));
            // The texture name joins type and orientation, except that a Cross gives only its type
            // name.
            Assert.Equal("Cross", b.GetSlotTextureString(0, 5));

            // A second SetStart or SetFinish moves the mark, so only (3, 0) at index 18 and (2, 5)
            // at index 17 stay marked.
            b.SetStart(0, 1);
            b.SetStart(3, 0);
            b.SetFinish(5, 5);
            b.SetFinish(2, 5);
            Assert.Equal(new[] { 3 * 6 }, Enumerable.Range(0, 36).Where(i => b.GetSlot(i).isStart));
            Assert.Equal(new[] { 2 * 6 + 5 }, Enumerable.Range(0, 36).Where(i => b.GetSlot(i).isFinish));

            var starts = new List<Tube.Positions>();
            for (int k = 0; k < 4; k++)
            {
                // SetStartOrientation takes no cell and turns startOrient one step clockwise per
                // call, giving the same Right, Down, Left, Up order as RotateSlot; two
                // SetFinishOrientation calls from its default land on Down.
                b.SetStartOrientation();
                starts.Add(b.startOrient);
            }
            b.SetFinishOrientation();
            b.SetFinishOrientation();
            Assert.Equal(turns, starts);
            Assert.Equal(Tube.Positions.Down, b.finishOrient);

            // InitPuzzlesList resizes puzzleTypesArray to puzzleCount and keeps existing entries.
            // New entries are Rocket, so growing from 3 to 5 keeps Robot at 0 and NLO at 2, and
            // shrinking to 2 keeps the first two.
            b.puzzleCount = 3;
            b.InitPuzzlesList();
            b.puzzleTypesArray[0] = LevelButton.PuzzleTypes.Robot;
            b.puzzleTypesArray[2] = LevelButton.PuzzleTypes.NLO;
            b.puzzleCount = 5;
            b.InitPuzzlesList();
            Assert.Equal(new[] { LevelButton.PuzzleTypes.Robot, LevelButton.PuzzleTypes.Rocket, LevelButton.PuzzleTypes.NLO,
                LevelButton.PuzzleTypes.Rocket, LevelButton.PuzzleTypes.Rocket }, b.puzzleTypesArray);
            b.puzzleCount = 2;
            b.InitPuzzlesList();
            Assert.Equal(new[] { LevelButton.PuzzleTypes.Robot, LevelButton.PuzzleTypes.Rocket }, b.puzzleTypesArray);
        }

        // The sides a piece opens, as a bit mask of Up 1, Right 2, Down 4, Left 8.
        static int Arms(TubeEditorButton slot)
        {
            // Open sides for orientation Up, as side numbers 0 Up to 3 Left: Straight is Up-Down,
            // Curve Up-Right, Side Left-Up-Right and Cross all four. Any other type, such as Plug,
            // gets one Up arm.
            int[] sides = slot.tubeType switch
            {
                LevelButton.TubeItemType.Straight => new[] { 0, 2 },
                LevelButton.TubeItemType.Curve => new[] { 0, 1 },
                LevelButton.TubeItemType.Side => new[] { 3, 0, 1 },
                LevelButton.TubeItemType.Cross => new[] { 0, 1, 2, 3 },
                _ => new[] { 0 }
            };
            // Rotation adds the orientation to each side mod 4; for example a Curve at Left (3)
            // opens sides 3 and 0, giving 8 + 1 = 9.
            return sides.Sum(s => 1 << ((s + (int)slot.orientation) % 4));
        }

        [Fact]
        public void RandomFieldsAreOneNetworkWithOutwardExits()
        {
            Host.Reset();
            var b = NewButton("1");
            var sizes = new List<(int h, int w)>();
            // Each of the 200 rounds tries 4x6, 6x4 and one size from 2x2 to 6x6, with k % 5
            // setting the height and k / 5 % 5 the width, so all 25 combinations come up eight
            // times.
            for (int k = 0; k < 200; k++)
                sizes.AddRange(new[] { (4, 6), (6, 4), (2 + k % 5, 2 + k / 5 % 5) });

            foreach (var (h, w) in sizes)
            {
                // Slots are renewed every round so marks from the previous field can't carry over,
                // and the size is set before RandomizeField builds the field.
                for (int i = 0; i < b._slots.Length; i++)
                    b._slots[i] = new TubeEditorButton();
                b.height = h;
                b.width = w;
                b.RandomizeField();

                bool In(int i, int j) => i >= 0 && i < h && j >= 0 && j < w;
                bool Open(int i, int j) => In(i, j) && b.GetSlotActive(i, j);
                // Open means inside the h x w field and active; cells lists the active cells in
                // row-major order.
                var cells = Enumerable.Range(0, h * w).Select(c => (i: c / w, j: c % w)).Where(c => Open(c.i, c.j)).ToList();
                var start = cells.Single(c => b.GetSlot(c.i, c.j).isStart);
                var finish = cells.Single(c => b.GetSlot(c.i, c.j).isFinish);
                Assert.NotEqual(start, finish);
                // Across all 36 slots, not just the field, exactly two carry a start or finish
                // mark.
                Assert.Equal(2, Enumerable.Range(0, 36).Count(s => b.GetSlot(s).isStart || b.GetSlot(s).isFinish));
                // The start and finish arms must point off the board: the cell one step in their
                // orientation lies outside the field.
                Assert.False(In(start.i + di[(int)b.startOrient], start.j + dj[(int)b.startOrient]), $"start exit {h}x{w}");
                Assert.False(In(finish.i + di[(int)b.finishOrient], finish.j + dj[(int)b.finishOrient]), $"finish exit {h}x{w}");

                foreach (var (i, j) in cells)
                {
                    // Each piece must open exactly toward its active neighbours, plus the outward
                    // arm at start and finish; an arm into a gap or a missing arm toward a tube
                    // fails the mask comparison.
                    int open = 0;
                    for (int s = 0; s < 4; s++)
                        if (Open(i + di[s], j + dj[s]))
                            open |= 1 << s;
                    if ((i, j) == start) open |= 1 << (int)b.startOrient;
                    if ((i, j) == finish) open |= 1 << (int)b.finishOrient;
                    Assert.True(open == Arms(b.GetSlot(i, j)), $"{h}x{w} ({i},{j}) {b.GetSlotTextureString(i, j)}");
                }

                // Breadth-first search from the start over active neighbours; reaching every
                // active cell means the field is one network.
                var reached = new HashSet<(int, int)> { start };
                var todo = new Queue<(int i, int j)>(reached);
                while (todo.Count > 0)
                {
                    var (i, j) = todo.Dequeue();
                    for (int s = 0; s < 4; s++)
                        if (Open(i + di[s], j + dj[s]) && reached.Add((i + di[s], j + dj[s])))
                            todo.Enqueue((i + di[s], j + dj[s]));
                }
                Assert.True(reached.Count == cells.Count, $"{h}x{w}: {reached.Count} of {cells.Count} tubes joined");
            }

            // Below a tube with two tubes and a gap beside it, about two draws in three are tubes.
            var upper = new PlumberFieldBuilder.Element();
            // SetValue(1) makes upper a tube, and its counters are then raised to two neighbours
            // and one gap.
            upper.SetValue(1);
            upper.IncrementNeighboursCount();
            upper.IncrementNeighboursCount();
            upper.IncrementGapsCount();
            int filled = 0;
            for (int k = 0; k < 300; k++)
            {
                var below = new PlumberFieldBuilder.Element();
                below.SetRelativeRandomValue(upper);
                filled += below.value;
            }
            // About 200 of 300 are expected; 150 to 250 allows for chance but still fails a draw
            // that always or never gives a tube.
            Assert.InRange(filled, 150, 250);
        }

        [Fact]
        public void SavedLevelsLoadBackOnceBesideTheDataFolder()
        {
            Host.Reset();
            // dataPath points at an Assets folder in a fresh temp directory, and the finally block
            // restores it and deletes the folder even when an assertion fails.
            string oldData = Application.dataPath;
            string dir = Path.Combine(Path.GetTempPath(), "level-editor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Assets"));
            Application.dataPath = Path.Combine(dir, "Assets");
            try
            {
                var group = new GameObject("LevelsGroup").transform;
                var tubes = NewButton("1", group);
                tubes.height = 4;
                tubes.width = 6;
                tubes.RandomizeField();
                // These settings differ from the defaults, so a field that isn't saved or loaded
                // shows up in the comparison.
                tubes.gameType = LevelButton.GameTypes.Tubes;
                tubes.tubeType = LevelButton.TubeTypes.Electrics;
                tubes.planetType = LevelButton.PlanetType.Hippo;
                tubes.planetColor = new Color(0.5f, 0.25f, 1f, 1f);
                // An empty puzzle array on the tubes level checks that a zero-length list
                // round-trips.
                tubes.puzzleTypesArray = new LevelButton.PuzzleTypes[0];
                tubes.CountTubes();
                var puzzle = NewButton("2", group);
                puzzle.gameType = LevelButton.GameTypes.Puzzle;
                puzzle.puzzleCount = 2;
                puzzle.puzzleTypesArray = new[] { LevelButton.PuzzleTypes.Robot, LevelButton.PuzzleTypes.NLO };
                puzzle.planetSkyColor = new Color(0.125f, 0.75f, 0f, 0.5f);
                puzzle.encircleCount = 3;

                var saves = new GameObject("Saves").AddComponent<LevelSavesController>();
                // Saving twice must leave two entries, not four, so the file is replaced rather
                // than appended to; it sits in the parent of dataPath, beside Assets.
                saves.SaveLevels(group);
                saves.SaveLevels(group);
                string file = Path.Combine(dir, "JsonData.txt");
                Assert.True(File.Exists(file));
                Assert.Equal(2, JsonMapper.ToObject(File.ReadAllText(file))["levelList"].Count);

                var loadedGroup = new GameObject("Loaded").transform;
                // The load targets are named and ordered like the saved buttons, and the k-th one
                // is compared with the k-th saved level.
                var loaded = new[] { NewButton("1", loadedGroup), NewButton("2", loadedGroup) };
                saves.LoadSaves(loadedGroup);
                for (int k = 0; k < 2; k++)
                {
                    var a = k == 0 ? tubes : puzzle;
                    var l = loaded[k];
                    Assert.Equal((a.width, a.height, a.tubesCount, a.encircleCount, a.startOrient, a.finishOrient, a.gameType, a.tubeType),
                        (l.width, l.height, l.tubesCount, l.encircleCount, l.startOrient, l.finishOrient, l.gameType, l.tubeType));
                    Assert.Equal((a.associationsType, a.gameGraphics, a.planetType, a.puzzleCount),
                        (l.associationsType, l.gameGraphics, l.planetType, l.puzzleCount));
                    Assert.Equal(a.puzzleTypesArray, l.puzzleTypesArray);
                    // Colours are compared by their text form instead of as raw floats.
                    Assert.Equal(a.planetColor.ToString(), l.planetColor.ToString());
                    Assert.Equal(a.planetSkyColor.ToString(), l.planetSkyColor.ToString());
                    for (int s = 0; s < 36; s++)
                        Assert.Equal((a._slots[s].active, a._slots[s].isStart, a._slots[s].isFinish, a._slots[s].orientation, a._slots[s].tubeType),
                            (l._slots[s].active, l._slots[s].isStart, l._slots[s].isFinish, l._slots[s].orientation, l._slots[s].tubeType));
                }
            }
            finally
            {
                Application.dataPath = oldData;
                Directory.Delete(dir, true);
            }
        }
    }
}
