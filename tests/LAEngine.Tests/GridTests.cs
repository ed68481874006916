/*
 * Checks that grid and game-state copies compare by content through the overloaded == and !=, and
 * that changing a copy makes them differ while the source stays as it was.
 */
using LAEngine;
using Xunit;

public class GridTests {
	[Fact]
	public void CloneIsEqualAndIndependent() {
		var grid = new levelGridArr();
		// Cell 26 is the last x index in a row, so the clone has to copy the row to its end.
		grid[3].NullBasedArray[26].CantGet = true;
		var clone = grid.Clone();
		Assert.True(clone == grid);
		Assert.False(clone != grid);

		clone[3].NullBasedArray[26].CanUse = true;
		Assert.False(grid[3].NullBasedArray[26].CanUse);
		Assert.True(clone != grid);
		Assert.False(clone == grid);
	}

	[Fact]
	public void IndexerSetterStoresACopy() {
		var grid = new levelGridArr();
		var row = new GridCell();
		row.NullBasedArray[0].CantGet = true;
		// Row 15 is the last y index; changing row afterwards must not reach the grid, so the
		// setter has to keep its own copy.
		grid[15] = row;
		row.NullBasedArray[0].CantGet = false;
		Assert.True(grid[15].NullBasedArray[0].CantGet);
	}

	[Fact]
	public void GameInfoCloneComparesGridsByContent() {
		var game = new gameInfo();
		game.EnsureGrid();
		game.levelGrid[0].NullBasedArray[0].GridObject = new UseObject();
		var copy = game.Clone();
		Assert.True(copy == game);

		// The new UseObject is a different object from the original's, so the test expects the
		// copies to compare unequal.
		copy.levelGrid[0].NullBasedArray[0].GridObject = new UseObject();
		Assert.True(copy != game);
	}
}
