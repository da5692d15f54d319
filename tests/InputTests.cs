/*
 * Drives one simulated finger through a Began frame and several Moved frames of a quarter second
 * each, checking what InputUtils derives for that finger from where it started.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
	/// <summary>
	/// Each call replaces the whole touch list with one finger at the given point, runs one 0.25
	/// second frame, then reads the first touch InputUtils reports.
	/// </summary>
	private static InputUtils.TouchInfo Frame(float x, float y, TouchPhase phase)
	{
		Input.touches = new[] { new Touch { fingerId = 3, position = new Vector2(x, y), phase = phase } };
		MonoBehaviour.RunFrame(0.25f);
		return InputUtils.Touches()[0];
	}

	[Fact]
	public void TouchesCarryStartPositionPhaseTimeDistanceAngleAndDirection()
	{
		InputUtils.TouchInfo touch = Frame(10, 10, TouchPhase.Began);
		Assert.Equal(new Vector2(10, 10), touch.StartPosition);
		Assert.Equal(0, touch.PhaseTime);

		touch = Frame(40, 10, TouchPhase.Moved);
		Assert.Equal(new Vector2(10, 10), touch.StartPosition);
		// 30 is the straight distance from the start (10, 10) to (40, 10), and Angle 0 goes with a
		// move along +x.
		Assert.Equal(30, touch.Distance);
		Assert.Equal(0, touch.Angle);
		Assert.Equal(InputUtils.TouchDirection.Right, touch.Direction);
		// The change from Began to Moved leaves PhaseTime at zero; the next Moved frame adds the
		// 0.25 frame.
		Assert.Equal(0, touch.PhaseTime);

		touch = Frame(10, 50, TouchPhase.Moved);
		Assert.Equal(0.25f, touch.PhaseTime);
		Assert.Equal(InputUtils.TouchDirection.Top, touch.Direction);
		// A second read in the same frame does not count the frame again.
		InputUtils.ForeachTouch(again => Assert.Equal(0.25f, again.PhaseTime));

		Assert.Equal(InputUtils.TouchDirection.Bottom, Frame(10, -20, TouchPhase.Moved).Direction);
		Assert.Equal(InputUtils.TouchDirection.Left, Frame(-20, 10, TouchPhase.Moved).Direction);

		// Exact diagonals fall through to Left.
		touch = Frame(30, 30, TouchPhase.Moved);
		Assert.Equal(45, touch.Angle, 4);
		Assert.Equal(InputUtils.TouchDirection.Left, touch.Direction);
		Assert.Equal(InputUtils.TouchDirection.Left, Frame(-10, -10, TouchPhase.Moved).Direction);
	}
}
