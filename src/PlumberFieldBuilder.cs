/*
 * Generates a random tube puzzle on an m by n grid and writes it into a LevelButton profile.
 * RandomizeField runs a fixed pipeline: fill cells with 0 or 1 row by row, make sure two edge
 * cells are open, pick a start and a finish on the edge, group filled cells into 4-connected ways,
 * join every way to the first, then count each cell's filled neighbours to choose its tube type
 * and rotation, and finally copy the result into the profile's slots. The constructor sets the
 * static Instanse before that pipeline runs, because Element.SetExitOrientation reads the field
 * size through it.
 */
using OBTAVEL;
using System.Collections.Generic;
using UnityEngine;

public class PlumberFieldBuilder
{
    /// <summary>
    /// Set by each constructor; elements read the most recently built field through it when they
    /// pick an exit side.
    /// </summary>
    public static PlumberFieldBuilder Instanse;

    private LevelButton profile;
    /// <summary>
    /// Cell grid indexed [row, column]; value 1 marks a tube cell and 0 an empty one.
    /// </summary>
    private Element[,] field;
    private List<Element> edgeSlotsList = new List<Element>();
    private List<List<Element>> allWays = new List<List<Element>>();

    public PlumberFieldBuilder(int m, int n, LevelButton prof)
    {
        profile = prof;
        field = new Element[m, n];
        for (int i = 0; i < m; i++)
        {
            for (int j = 0; j < n; j++)
            {
                field[i, j] = new Element { i = i, j = j };
            }
        }

        Instanse = this;

        RandomizeField();
    }

    /// <summary>
    /// Reports whether the cell at (iDir, jDir) holds a tube and updates el's counters as a side
    /// effect. An empty in-bounds cell adds a gap and a filled one adds a neighbour. An
    /// out-of-bounds position returns false without touching either count.
    /// </summary>
    private bool GetElementNeighbour(int iDir, int jDir, Element el)
    {
        if (iDir < field.GetLength(0) && iDir >= 0 && jDir < field.GetLength(1) && jDir >= 0)
        {
            if (field[iDir, jDir].value == 0)
            {
                el.IncrementGapsCount();
                return false;
            }
            else
            {
                el.IncrementNeighboursCount();
                return true;
            }
        }
        return false;
    }

    private Element GetRandomEdgeElement()
    {
        // Draws from the open edge cells only; throws if none is open (ProvideStartFinishPlace
        // opens two on fields with four edge slots or more).
        List<Element> shuffledAll = edgeSlotsList.FindAll(el => el.value == 1).Shuffle(true);
        return shuffledAll[0];
    }
    /// <summary>
    /// Scans row by row, so allWays[0] is the group holding the first tube cell in row-major order,
    /// and ConnectAllWays uses that group as the hub.
    /// </summary>
    private void FindAllWays()
    {
        for (int i = 0; i < field.GetLength(0); i++)
        {
            for (int j = 0; j < field.GetLength(1); j++)
            {
                if (field[i, j].value == 1 && !field[i, j].isBelongsToAnyWay)
                {
                    CreateNewWay(field[i, j]);
                }
            }
        }
    }
    /// <summary>
    /// Lists the perimeter: the last and first columns of every row, then the top and bottom rows
    /// without their corners, which the first loop already added. A 3 by 4 field gives 6 + 4 = 10
    /// slots.
    /// </summary>
    private void FillFieldEdges()
    {
        edgeSlotsList = new List<Element>();
        for (int i = 0; i < field.GetLength(0); i++)
        {
            edgeSlotsList.Add(field[i, field.GetLength(1) - 1]);
            edgeSlotsList.Add(field[i, 0]);
        }
        for (int i = 1; i < field.GetLength(1) - 1; i++)
        {
            edgeSlotsList.Add(field[0, i]);
            edgeSlotsList.Add(field[field.GetLength(0) - 1, i]);
        }
    }
    /// <summary>
    /// Counts the open edge cells. When the perimeter has at least four slots and fewer than two
    /// are open, closed slots are opened at random until exactly two are, so GetRandomEdgeElement
    /// has two candidates.
    /// </summary>
    private void ProvideStartFinishPlace()
    {
        int minOpenEdgeCount = 0;       
        foreach (var el in edgeSlotsList)
        {
            if(el.value == 1)
            {
                minOpenEdgeCount++;
            }
        }

        if(edgeSlotsList.Count >= 4 && minOpenEdgeCount < 2)
        {
            for(; minOpenEdgeCount < 2; minOpenEdgeCount++)
            {
                int elNum = Random.Range(0, edgeSlotsList.Count);
                // Redraws until it hits a closed slot; a slot opened in the previous round now has
                // value 1 and is skipped, so the two picks differ.
                while (edgeSlotsList[elNum].value == 1)
                {
                    elNum = Random.Range(0, edgeSlotsList.Count);
                }

                edgeSlotsList[elNum].SetValue(1);
            }
        }
    }
    /// <summary>
    /// Breadth-first fill of one way: curWay doubles as the queue, and the for loop re-reads Count
    /// as cells are appended. Flagging each cell on entry keeps it from being added twice or
    /// claimed by a later way.
    /// </summary>
    private void CreateNewWay(Element el)
    {
        List<Element> curWay = new List<Element>();
        allWays.Add(curWay);
        curWay.Add(el);
        el.isBelongsToAnyWay = true;
        for (int i = 0; i < curWay.Count; i++)
        {
            var curEl = curWay[i];
            CheckForWayNeighbour(curEl.i - 1, curEl.j, curWay);
            CheckForWayNeighbour(curEl.i + 1, curEl.j, curWay);
            CheckForWayNeighbour(curEl.i, curEl.j + 1, curWay);
            CheckForWayNeighbour(curEl.i, curEl.j - 1, curWay);
        }
    }
    private void CheckForWayNeighbour(int i, int j, List<Element> way)
    {
        if (i < field.GetLength(0) && i >= 0 && j < field.GetLength(1) && j >= 0)
        {
            if (field[i, j].value == 1 && !field[i, j].isBelongsToAnyWay)
            {
                way.Add(field[i, j]);
                field[i, j].isBelongsToAnyWay = true;
            }
        }
    }
    /// <summary>
    /// Joins every other way to the first: takes the nearest pair of cells between the two and
    /// fills the cells of an L-shaped path from one to the other, along the column, then the row.
    /// </summary>
    private void ConnectAllWays()
    {
        for (int w = 1; w < allWays.Count; w++)
        {
            Element from = allWays[0][0], to = allWays[w][0];
            foreach (var a in allWays[0])
            {
                foreach (var b in allWays[w])
                {
                    // Compares Manhattan distances, and the strict less-than keeps the first
                    // closest pair found. Cells added by earlier paths are not in allWays[0], so
                    // each later way is measured only from the hub's original cells.
                    if (Mathf.Abs(a.i - b.i) + Mathf.Abs(a.j - b.j) < Mathf.Abs(from.i - to.i) + Mathf.Abs(from.j - to.j))
                    {
                        from = a;
                        to = b;
                    }
                }
            }

            // Walks rows first, then columns, setting every step to 1. From (0,0) to (2,3) it
            // fills (1,0) and (2,0), then (2,1), (2,2) and (2,3); the starting cell is left as is
            // because it is already a tube.
            int i = from.i, j = from.j;
            while (i != to.i)
            {
                i += i < to.i ? 1 : -1;
                field[i, j].SetValue(1);
            }
            while (j != to.j)
            {
                j += j < to.j ? 1 : -1;
                field[i, j].SetValue(1);
            }
        }
    }
    /// <summary>
    /// Runs before the ways are found and changes no cell value. The neighbour count and exit flag
    /// set here are wiped later by ReleaseNeighbours in SetElementNeighbours, which then reapplies
    /// the exit side for start and finish.
    /// </summary>
    private void SetStartAndFinish()
    {
        Element start = GetRandomEdgeElement();
        start.isStart = true;        
        start.SetExitOrientation();
        start.IncrementNeighboursCount();
        start.neighbours[start.ExitOrientation] = true;

        Element finish = GetRandomEdgeElement();

        // Redraws up to 1000 times while finish is the same object as start; Element does not
        // override Equals, so this is reference equality. With only one open edge cell, every draw
        // returns start and that cell gets both flags.
        for (int i = 0; i < 1000; i++)
        {
            if (start.Equals(finish))
            {
                finish = GetRandomEdgeElement();
            }
            else
            {
                break;
            }
        }
        finish.isFinish = true;
        finish.SetExitOrientation();
        finish.IncrementNeighboursCount();
        finish.neighbours[finish.ExitOrientation] = true;
    }
    /// <summary>
    /// Recomputes a cell's neighbour flags and counts from scratch. Example: a start at (0,2) with
    /// empty cells left and right and a tube below gets Up false (out of bounds) and Down true, for
    /// a count of 1. Its exit Up is then forced true, making the count 2, so SetTubeType gives it a
    /// vertical Straight.
    /// </summary>
    private void SetElementNeighbours(int i, int j)
    {
        field[i, j].ReleaseNeighbours();

        field[i, j].neighbours[Tube.Positions.Up] = GetElementNeighbour(i - 1, j, field[i, j]);
        field[i, j].neighbours[Tube.Positions.Left] = GetElementNeighbour(i, j - 1, field[i, j]);
        field[i, j].neighbours[Tube.Positions.Right] = GetElementNeighbour(i, j + 1, field[i, j]);
        field[i, j].neighbours[Tube.Positions.Down] = GetElementNeighbour(i + 1, j, field[i, j]);

        if (field[i, j].isStart || field[i, j].isFinish)
        {
            field[i, j].neighbours[field[i, j].ExitOrientation] = true;
            field[i, j].IncrementNeighboursCount();
        }
    }
    /// <summary>
    /// Step order matters: the edge list must exist before edges are opened, and start and finish
    /// need open edges. Ways are found before they are connected. Neighbours, types and
    /// orientations are computed only after the connecting paths have changed cell values.
    /// </summary>
    public void RandomizeField()
    {
        FillTheFieldRandomly();
        FillFieldEdges();
        ProvideStartFinishPlace();
        SetStartAndFinish();
        FindAllWays();
        ConnectAllWays();
        SetAllNeighbours();
        SetTubesTypeAndOrientation();
        ApplyChanges();
    }
    /// <summary>
    /// Each cell in the top row is a coin flip. Each later cell is derived from the cell above it,
    /// whose Up, Left and Right neighbours are counted first; its Down side is skipped because the
    /// row below is still being filled. These counts stay in place until SetElementNeighbours
    /// resets them.
    /// </summary>
    private void FillTheFieldRandomly()
    {
        for (int i = 0; i < field.GetLength(1); i++)
        {
            field[0, i].SetValue(Random.Range(0, 2));
        }

        for (int i = 1; i < field.GetLength(0); i++)
        {
            for (int j = 0; j < field.GetLength(1); j++)
            {
                field[i - 1, j].neighbours[Tube.Positions.Up] = GetElementNeighbour(i - 2, j, field[i - 1, j]);
                field[i - 1, j].neighbours[Tube.Positions.Left] = GetElementNeighbour(i - 1, j - 1, field[i - 1, j]);
                field[i - 1, j].neighbours[Tube.Positions.Right] = GetElementNeighbour(i - 1, j + 1, field[i - 1, j]);
                field[i, j].SetRelativeRandomValue(field[i - 1, j]);
            }
        }
    }
    private void SetAllNeighbours()
    {
        for (int i = 0; i < field.GetLength(0); i++)
        {
            for (int j = 0; j < field.GetLength(1); j++)
            {
                field[i, j].i = i;
                field[i, j].j = j;
                SetElementNeighbours(i, j);
            }
        }
    }

    private void PrintNeighbours()
    {
        for (int i = 0; i < field.GetLength(0); i++)
        {
            for (int j = 0; j < field.GetLength(1); j++)
            {
                Debug.Log("(" + field[i, j].value + ")   field[" + i + "," + j + "] up = " + field[i, j].neighbours[Tube.Positions.Up]
                + "  right = " + field[i, j].neighbours[Tube.Positions.Right]
                + "  down = " + field[i, j].neighbours[Tube.Positions.Down]
                + "  left = " + field[i, j].neighbours[Tube.Positions.Left]);
            }
        }
    }

    /// <summary>
    /// Copies the grid into the profile's flat slot array with a row stride of LevelButton.maxSize,
    /// so cell (1, 0) lands in slot maxSize. Rows and columns come from profile.height and width,
    /// so these must not exceed the m and n given to the constructor, or field indexing throws.
    /// </summary>
    private void ApplyChanges()
    {
        for (int i = 0; i < profile.height; i++)
        {
            for (int j = 0; j < profile.width; j++)
            {
                profile._slots[(i * LevelButton.maxSize) + j].active = field[i, j].value == 1;
                profile._slots[(i * LevelButton.maxSize) + j].isFinish = field[i, j].isFinish;
                profile._slots[(i * LevelButton.maxSize) + j].isStart = field[i, j].isStart;
                if (field[i, j].isStart)
                {
                    profile.startOrient = field[i, j].ExitOrientation;
                }
                else if (field[i, j].isFinish)
                {
                    profile.finishOrient = field[i, j].ExitOrientation;
                }
                profile._slots[(i * LevelButton.maxSize) + j].orientation = field[i, j].orientation;
                profile._slots[(i * LevelButton.maxSize) + j].tubeType = field[i, j].tubeType;
            }
        }
    }
    /// <summary>
    /// Empty cells keep their constructor defaults. The type must be set first, because the
    /// orientation is chosen by switching on it.
    /// </summary>
    private void SetTubesTypeAndOrientation()
    {
        foreach(var elem in field)
        {
            if(elem.value == 1)
            {
                elem.SetTubeType();
                elem.SetTubeOrientation();
            }
        }
    }

    /// <summary>
    /// One grid cell during generation: its value, the counters filled by neighbour queries, the
    /// start and finish flags, and the tube type and rotation later copied into the profile.
    /// </summary>
    public class Element
    {
        public int i, j;
        public int value { get; private set; }
        public int gapsCount { get; private set; }
        public int neighboursCount { get; private set; }

        public bool isStart;
        public bool isFinish;
        /// <summary>
        /// The constructor adds all four sides, so indexing by any of them never misses a key.
        /// </summary>
        public Dictionary<Tube.Positions, bool> neighbours = new Dictionary<Tube.Positions, bool>();
        public Tube.Positions ExitOrientation;
        public Tube.Positions orientation;
        public LevelButton.TubeItemType tubeType;
        public bool isBelongsToAnyWay;
        public Element()
        {
            neighbours.Add(Tube.Positions.Up, false);
            neighbours.Add(Tube.Positions.Right, false);
            neighbours.Add(Tube.Positions.Down, false);
            neighbours.Add(Tube.Positions.Left, false);
            gapsCount = 0;
            neighboursCount = 0;
            isFinish = false;
            isStart = false;
            isBelongsToAnyWay = false;
            ExitOrientation = Tube.Positions.Up;
            tubeType = LevelButton.TubeItemType.Straight;
        }

        public void SetValue(int val)
        {
            this.value = val;
        }
		
        public void IncrementGapsCount()
        {
            gapsCount++;
        }
        
        public void IncrementNeighboursCount()
        {
            neighboursCount++;
        }
        
        public void ReleaseNeighbours()
        {
            gapsCount = 0;
            neighboursCount = 0;
        }
        
        /// <summary>
        /// Chooses this cell's value from the cell above. If the cell above is empty, it is a coin
        /// flip. If the cell above is a tube with no tube neighbours, the value is always 1, so an
        /// isolated tube extends downward. With more than one counted side, the chance of 1 is
        /// neighbours over neighbours plus gaps: 1 neighbour and 2 gaps draw 0, 1 or 2, and only 0
        /// gives 1, a 1 in 3 chance. Any other case is a coin flip.
        /// </summary>
        public void SetRelativeRandomValue(Element upperElem)
        {
            if (upperElem.value == 0)
            {
                SetValue(Random.Range(0, 2));
            }
            else if (upperElem.value == 1)
            {
                if (upperElem.neighboursCount == 0)
                {
                    SetValue(1);
                }
                else if (upperElem.neighboursCount + upperElem.gapsCount > 1)
                {
                    int rand = Random.Range(0, upperElem.gapsCount + upperElem.neighboursCount) >= upperElem.neighboursCount ? 0 : 1;
                    SetValue(rand);
                }
                else
                {
                    SetValue(Random.Range(0, 2));
                }
            }
        }
        /// <summary>
        /// Types by the number of open sides: zero or one gives a Plug, three a Side and four a
        /// Cross. With two, equal Up and Down flags mean both sides are vertical or both
        /// horizontal, giving a Straight; otherwise the sides meet at a corner, giving a Curve.
        /// </summary>
        public void SetTubeType()
        {
            switch (neighboursCount)
            {
                case 0:
                    tubeType = LevelButton.TubeItemType.Plug;
                    break;
                case 1:
                    tubeType = LevelButton.TubeItemType.Plug;
                    break;
                case 2:
                    if (neighbours[Tube.Positions.Up] == neighbours[Tube.Positions.Down])
                    {
                        tubeType = LevelButton.TubeItemType.Straight;
                    }
                    else
                    {
                        tubeType = LevelButton.TubeItemType.Curve;
                    }
                    break;
                case 3:
                    tubeType = LevelButton.TubeItemType.Side;
                    break;
                case 4:
                    tubeType = LevelButton.TubeItemType.Cross;
                    break;
            }
        }

        /// <summary>
        /// A Straight is Up when vertical and Left when horizontal. A Side takes the side opposite
        /// its missing opening, so Up, Left and Right give Up. A Curve takes the first of its two
        /// open sides going clockwise from Up, so Down and Left give Down, while Left and Up fall
        /// through to Left. A Plug takes its first open side in Up, Left, Down, Right order and
        /// keeps its previous value when none is open.
        /// </summary>
        public void SetTubeOrientation()
        {
            switch (tubeType)
            {
                case LevelButton.TubeItemType.Straight:
                    {
                        if (neighbours[Tube.Positions.Up])
                        {
                            orientation = Tube.Positions.Up;
                        }
                        else
                        {
                            orientation = Tube.Positions.Left;
                        }
                        break;
                    }
                case LevelButton.TubeItemType.Side:
                    {
                        if (neighbours[Tube.Positions.Up] && neighbours[Tube.Positions.Left] && neighbours[Tube.Positions.Right])
                        {
                            orientation = Tube.Positions.Up;
                        }
                        else if(neighbours[Tube.Positions.Up] && neighbours[Tube.Positions.Right] && neighbours[Tube.Positions.Down])
                        {
                            orientation = Tube.Positions.Right;
                        }
                        else if (neighbours[Tube.Positions.Right] && neighbours[Tube.Positions.Down] && neighbours[Tube.Positions.Left])
                        {
                            orientation = Tube.Positions.Down;
                        }
                        else
                        {
                            orientation = Tube.Positions.Left;
                        }
                        break;
                    }
                case LevelButton.TubeItemType.Curve:
                    {
                        if (neighbours[Tube.Positions.Up] && neighbours[Tube.Positions.Right])
                        {
                            orientation = Tube.Positions.Up;
                        }
                        else if (neighbours[Tube.Positions.Right] && neighbours[Tube.Positions.Down])
                        {
                            orientation = Tube.Positions.Right;
                        }
                        else if (neighbours[Tube.Positions.Down] && neighbours[Tube.Positions.Left])
                        {
                            orientation = Tube.Positions.Down;
                        }
                        else
                        {
                            orientation = Tube.Positions.Left;
                        }
                        break;
                    }
                case LevelButton.TubeItemType.Cross:
                    {
                        orientation = Tube.Positions.Up;
                        break;
                    }
                case LevelButton.TubeItemType.Plug:
                    {
                        if (neighbours[Tube.Positions.Up])
                        {
                            orientation = Tube.Positions.Up;
                        }
                        else if (neighbours[Tube.Positions.Left])
                        {
                            orientation = Tube.Positions.Left;
                        }
                        else if (neighbours[Tube.Positions.Down])
                        {
                            orientation = Tube.Positions.Down;
                        }
                        else if (neighbours[Tube.Positions.Right])
                        {
                            orientation = Tube.Positions.Right;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Picks which outward side of a perimeter cell the start or finish tube opens to, using
        /// the field size read through the static Instanse; the cell must lie on the perimeter.
        /// </summary>
        public void SetExitOrientation()
        {
            // Every exit points out of the field; a corner cell takes one of its two outer sides.
            if (i > 0 && i < (PlumberFieldBuilder.Instanse.field.GetLength(0) - 1))
            {
                // For rows strictly between the top and bottom, column 0 exits Left and any other
                // column is taken as the last one and exits Right.
                if (j == 0)
                {
                    ExitOrientation = Tube.Positions.Left;
                }
                else
                {
                    ExitOrientation = Tube.Positions.Right;
                }
            }
            else if (j > 0 && j < (PlumberFieldBuilder.Instanse.field.GetLength(1) - 1))
            {
                if (i == 0)
                {
                    ExitOrientation = Tube.Positions.Up;
                }
                else
                {
                    ExitOrientation = Tube.Positions.Down;
                }
            }
            else
            {
                if (i == 0 && j == 0)
                {
                    ExitOrientation = Random.Range(0, 2) > 0 ? Tube.Positions.Left : Tube.Positions.Up;
                }
                else if (i == PlumberFieldBuilder.Instanse.field.GetLength(0) - 1 && j == PlumberFieldBuilder.Instanse.field.GetLength(1) - 1)
                {
                    ExitOrientation = Random.Range(0, 2) > 0 ? Tube.Positions.Down : Tube.Positions.Right;
                }
                else if (i == 0 && j == PlumberFieldBuilder.Instanse.field.GetLength(1) - 1)
                {
                    ExitOrientation = Random.Range(0, 2) > 0 ? Tube.Positions.Up : Tube.Positions.Right;
                }
                else if (i == PlumberFieldBuilder.Instanse.field.GetLength(0) - 1 && j == 0) 
                {
                    ExitOrientation = Random.Range(0, 2) > 0 ? Tube.Positions.Left : Tube.Positions.Down;
                }
            }          
        }
    }
}
