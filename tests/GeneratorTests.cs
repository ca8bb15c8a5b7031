/*
 * Runs the generator alone on a game object next to a Receiver, which keeps copies of the solution
 * and puzzle grids it is handed and records whether the number selector was asked for.
 * Engine.Reset with a fixed seed and a fresh preferences file starts each test from the same
 * state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GeneratorTests
{
    public class Receiver : MonoBehaviour
    {
        public int[,] solution, puzzle;
        /// <summary>
        /// Clones each grid, so later changes to the passed array cannot alter what the test
        /// checks.
        /// </summary>
        public void MakeRef(int[,] grid) => solution = (int[,])grid.Clone();
        public void DisplayGrid(int[,] grid) => puzzle = (int[,])grid.Clone();
        public bool numbersShown;
        public void DisplayNumSelector() => numbersShown = true;
    }

    [Fact]
    public void CalculLeavesAFullSolutionAndAPuzzleWithTheBlanksAskedThatSolveFinishes()
    {
        Engine.Reset(1920, 1080, Path.GetTempFileName(), seed: 1);
        GameObject go = new GameObject("zeGame");
        Generator generator = go.AddComponent<Generator>();
        Receiver receiver = go.AddComponent<Receiver>();
        generator.Calcul(48);

        int[,] solution = receiver.solution;
        for (int u = 0; u < 9; u++) {
            // Checks that each row, column and 3x3 box holds 1 to 9 once; box u, cell k is [u / 3
            // * 3 + k / 3, u % 3 * 3 + k % 3], so u = 4, k = 5 gives [4, 5].
            Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 9).Select(k => solution[u, k]).OrderBy(d => d));
            Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 9).Select(k => solution[k, u]).OrderBy(d => d));
            Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 9).Select(k => solution[u / 3 * 3 + k / 3, u % 3 * 3 + k % 3]).OrderBy(d => d));
        }
        int blanks = 0;
        for (int i = 0; i < 81; i++) {
            // Every nonzero puzzle digit must match the solution, and the zeros must number
            // exactly the 48 blanks asked.
            int given = generator.zeGrid[i % 9, i / 9];
            Assert.Equal(given, receiver.puzzle[i % 9, i / 9]);
            if (given == 0) blanks++;
            else Assert.Equal(solution[i % 9, i / 9], given);
        }
        Assert.Equal(48, blanks);
        Assert.True(generator.Solve(generator.zeGrid));
    }

    [Fact]
    public void CreateFailsAndShowsNoNumbersWhenTheBlanksCannotBeMade()
    {
        Engine.Reset(1920, 1080, Path.GetTempFileName(), seed: 1);
        GameObject go = new GameObject("zeGame");
        Generator generator = go.AddComponent<Generator>();
        Receiver receiver = go.AddComponent<Receiver>();
        // 81 blanks cannot be made, so Create must return 0 and leave the receiver untouched.
        generator.casesVides = 81;
        Assert.Equal(0, generator.Create());
        Assert.Null(receiver.puzzle);
        Assert.False(receiver.numbersShown);
    }
}
