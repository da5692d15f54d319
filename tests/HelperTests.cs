/*
 * Unit tests for the helper classes. They cover MathUtils range checks and moves, DataUtils
 * ordering and random picks, BoundUntils joining child mesh bounds, and DebugUtils level
 * filtering, file logging and log catching.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void MathUtilsRangesAndMovesWithinTheSpan()
	{
		// Bounds may come in either order and both ends count as in range; 10.5 lies past the
		// span.
		Assert.True(MathUtils.InRange(5, 10, 0));
		Assert.True(MathUtils.InRange(10, 0, 10));
		Assert.False(MathUtils.InRange(10.5f, 10, 0));
		// The first two moves end on their second argument; the last starts there and stays there.
		Assert.Equal(10, MathUtils.Move(0, 10, 8, 5));
		Assert.Equal(0, MathUtils.Move(10, 0, 3, 5));
		Assert.Equal(4, MathUtils.Move(10, 0, 6, 2));
		Assert.Equal(3, MathUtils.Move(3, 3, 1, 1));
	}

	[Fact]
	public void DataUtilsSortsWithEqualItemsReversedAndPicksSubLists()
	{
		var items = new[] { (1, "a"), (0, "b"), (1, "c") };
		// Ascending by Item1, with the two equal items swapped: (1, "c") comes before (1, "a").
		Assert.Equal(new[] { (0, "b"), (1, "c"), (1, "a") }, DataUtils.Sort(items, (later, earlier) => later.Item1 > earlier.Item1));

		// Six Index2D values with distinct X, so ordering by X compares the shuffled list member
		// for member.
		var list = Enumerable.Range(0, 6).Select(i => new Index2D(i, -i)).ToList();
		Index2D[] sub = DataUtils.GetRandomSubList(list, 4).ToArray();
		Assert.Equal(4, sub.Distinct().Count());
		Assert.All(sub, index => Assert.Contains(index, list));
		Assert.Equal(list.OrderBy(i => i.X), DataUtils.RandomizeList(list).OrderBy(i => i.X));
		// Asking for 7 items from 6 throws.
		Assert.Throws<ArgumentException>(() => DataUtils.GetRandomSubList(list, 7));

		// Extracting the only item returns it and leaves the pool empty.
		var pool = new List<int> { 7 };
		Assert.Equal(7, DataUtils.ExtractRandomItem(pool));
		Assert.Empty(pool);
	}

	[Fact]
	public void BoundUntilsJoinsTheMeshesOfTheChildrenAtTheirPositions()
	{
		// With no meshes the result is the default, all-zero Bounds.
		Assert.Equal(new Bounds(), BoundUntils.Compute(new GameObject("Empty")));

		var parent = new GameObject("Parent");
		// The parent's 2-unit mesh at x=10 spans 9..11; the child's 4-unit mesh at world (15, 1,
		// 0) spans 13..17, -1..3 and -2..2. Their union is (9, -1, -2) to (17, 3, 2).
		parent.transform.position = new Vector3(10, 0, 0);
		parent.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(2, 2, 2)) };
		var child = new GameObject("Child");
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(5, 1, 0);
		child.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(4, 4, 4)) };

		Bounds bounds = BoundUntils.Compute(parent);
		Assert.Equal(new Vector3(9, -1, -2), bounds.min);
		Assert.Equal(new Vector3(17, 3, 2), bounds.max);
	}

	[Fact]
	public void DebugUtilsLogsByLevelAndWritesErrorsToTheFile()
	{
		var logged = new List<string>();
		// Each log reaches this callback as its type plus its message.
		Application.RegisterLogCallback((message, stackTrace, type) => logged.Add(type + " " + message));
		try
		{
			// At Warning a plain Log is dropped, while warnings and errors pass; at None even
			// errors are silent.
			DebugUtils.DebugLevel = DebugLevel.Warning;
			DebugUtils.Log("dropped");
			DebugUtils.Log("warned", DebugLevel.Warning);
			DebugUtils.Log("failed", DebugLevel.Error);
			DebugUtils.DebugLevel = DebugLevel.None;
			DebugUtils.Log("silent", DebugLevel.Error);
			Assert.Equal(new[] { "Warning warned", "Error failed" }, logged);

			// DebugInFile logs as a plain Log and also appends " : kept" to the errors file.
			DebugUtils.DebugLevel = DebugLevel.Debug;
			DebugUtils.Log("kept", DebugLevel.DebugInFile);
			Assert.Equal("Log kept", logged.Last());
			Assert.Contains(" : kept", File.ReadAllText(DebugUtils.ErrorsLogFilePath));
			Assert.Throws<Exception>(() => DebugUtils.Validate(null, "missing"));

			// Once catching is set up, an engine error reaches the file and a warning does not.
			DebugUtils.SetupLogCatching();
			Debug.LogError("boom");
			Debug.LogWarning("only a warning");
			string file = File.ReadAllText(DebugUtils.ErrorsLogFilePath);
			Assert.Contains(" : boom", file);
			Assert.DoesNotContain("only a warning", file);
		}
		finally
		{
			// DebugLevel is static, so it is restored for any test that runs after this one.
			DebugUtils.DebugLevel = DebugLevel.Debug;
		}
	}
}
