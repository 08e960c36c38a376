using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EncircleTests
    {
        static EnCircleController Current { get { return Object.FindObjectOfType<EnCircleController>(); } }

        static EnCirclePoint Point(int k)
        {
            return GameObject.Find("P" + k).GetComponentInChildren<EnCirclePoint>();
        }

        static int Wins()
        {
            return Host.Log.Count(line => line == "Win");
        }

        static void TapAll(params int[] points)
        {
            foreach (int k in points)
                Commands.Tap("P" + k);
        }

        [Fact]
        public void TapsCircleThePictureAndEachPictureLeadsToTheNext()
        {
            Level.Play(3);
            Commands.Wait(1);
            EnCircleController picture = Current;
            Assert.Equal(0, picture.picture.transform.localScale.x);

            // Start, a neighbour for the direction, then on round: numbers and lines follow.
            TapAll(1, 2);
            Assert.Equal("\t1", Point(1).text.text);
            Assert.Equal("\t2", Point(2).text.text);
            Assert.Equal((Vector2)Point(2).transform.position, Point(1).lineTarget);
            TapAll(3, 4, 5);
            Assert.Equal("\t5", Point(5).text.text);
            Assert.Equal(0, Wins());

            // The start again closes the loop; the picture grows in, the next one comes 3 s on.
            TapAll(1);
            Assert.Equal(1, Wins());
            Assert.Equal("\t1", Point(1).text.text);
            Assert.Equal((Vector2)Point(1).transform.position, Point(5).lineTarget);
            Commands.Wait(1);
            Assert.Equal(1, picture.picture.transform.localScale.x, 3);
            Commands.Wait(2);
            Assert.Same(picture, Current);
            Commands.Wait(1);
            Assert.NotSame(picture, Current);

            // After encircleCount (1) further pictures the level is won.
            Commands.Wait(1);
            TapAll(1, 2, 3, 4, 5, 1);
            Assert.False(Level.Printed("WINNER"));
            Commands.Wait(4);
            Assert.True(Level.Printed("WINNER"));
            Assert.Equal(3, PlayerPrefs.GetInt("CompleteLevel"));
        }

        /// <summary>
        /// From the last point either way round; a tap off the way does nothing.
        /// </summary>
        [Fact]
        public void WrongTapsAreIgnoredAndTheLastPointStartsEitherWay()
        {
            Level.Play(7);
            Commands.Wait(1);
            TapAll(5, 2);
            Assert.Equal("", Point(2).text.text);
            TapAll(1, 3);
            Assert.Equal("\t2", Point(1).text.text);
            Assert.Equal("", Point(3).text.text);
            TapAll(2, 3, 4);
            Assert.Equal("\t5", Point(4).text.text);
            Assert.Equal(0, Wins());
            TapAll(5);
            Assert.Equal(1, Wins());
            // Only the six connected taps sound, not the two off the way.
            Assert.Equal(6, Host.Log.Count(line => line.StartsWith("[sound] play EncirclePointComplete")));

            Commands.Wait(5);
            TapAll(5, 4, 3, 2, 1, 5);
            Assert.Equal("\t5", Point(1).text.text);
            Assert.Equal(2, Wins());
        }
    }
}
