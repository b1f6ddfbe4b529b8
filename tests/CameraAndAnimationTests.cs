/*
 * Checks the orbit camera's drag and pinch, a screen's slide-out and slide-in, the wrong-answer
 * flash, the QuaTools helpers and Warning's once-only logging, driving the shared scene through
 * the SceneTest helpers. Each Frames count is part of what the next assertion expects, and input
 * set on the static Input fake stays until cleared.
 */
using System;
using RootMotion;
using UnityEngine;
using Xunit;

public class CameraAndAnimationTests : SceneTest
{
	/// <summary>
	/// A Moved touch at height 100 whose delta is purely horizontal, so paired touches differ only
	/// along x.
	/// </summary>
	private static Touch Moving(float x, float dx)
	{
		Touch touch = new Touch();
		touch.position = new Vector3(x, 100f, 0f);
		touch.deltaPosition = new Vector3(dx, 0f, 0f);
		touch.phase = TouchPhase.Moved;
		return touch;
	}

	[Fact]
	public void DragOrbitsTheTargetAndPinchZoomsWithinTheLimits()
	{
		DragMouseOrbit orbit = Scene.Get<DragMouseOrbit>("MainCamera");
		Transform car = Scene.Find("Car").transform;
		car.position = new Vector3(1f, 0f, 2f);
		Send("MainCamera setTarget Car");
		Frames(1);
		Vector3 before = orbit.transform.position;
		Assert.Equal(4f, Vector3.Distance(before, car.position), 3);

		Input.SetAxis("Mouse X", 1f);
		Input.SetTouches(Moving(100f, 5f));
		Frames(10);
		// Ten frames of horizontal drag must move the camera over half a unit yet keep the 4-unit
		// radius.
		Assert.True(Vector3.Distance(before, orbit.transform.position) > 0.5f);
		Assert.Equal(4f, Vector3.Distance(orbit.transform.position, car.position), 3);

		Input.Clear();
		// Touches at x 100 and 300 moving apart make a pinch: distance falls from 4 to 3.5 in five
		// frames, then stops at distanceMin, 3 units.
		Input.SetTouches(Moving(100f, -5f), Moving(300f, 5f));
		Frames(5);
		Assert.Equal(3.5f, orbit.distance, 3);
		Frames(10);
		Assert.Equal(orbit.distanceMin, orbit.distance);
		Assert.Equal(3f, Vector3.Distance(orbit.transform.position, car.position), 3);

		orbit.setTarget(car, 3.5f);
		Frames(5);
		Assert.Equal(3.5f, Vector3.Distance(orbit.transform.position, car.position), 3);
		Input.Clear();
	}

	[Fact]
	public void ClampAngleAddsOrRemovesOneTurnBeforeClamping()
	{
		// 400 loses one turn to 40, inside 5 to 80; -370 gains one to -10 and is clamped up to 5;
		// -760 gains only one turn, to -400, which the wide limits keep.
		Assert.Equal(40f, DragMouseOrbit.ClampAngle(400f, 5f, 80f));
		Assert.Equal(5f, DragMouseOrbit.ClampAngle(-370f, 5f, 80f));
		Assert.Equal(-400f, DragMouseOrbit.ClampAngle(-760f, -1000f, 1000f));
	}

	[Fact]
	public void HidingAScreenSlidesItsSidesOffAndShowingBringsThemBack()
	{
		GuiStoreController screen = Scene.Get<GuiStoreController>("StoreScreen");
		screen.SetGuiActive(true);
		Frames(20);
		Vector3 left = Scene.Find("StoreScreen/leftObjects1").transform.localPosition;
		Vector3 up = Scene.Find("StoreScreen/upObjects1").transform.localPosition;
		Collider button = Scene.Get<Collider>("StoreScreen/PowerUpButton");

		// The collider goes off in the first frame; by frame fifteen the sides are off screen, and
		// the screen goes inactive two frames later.
		screen.SetGuiActive(false);
		Frames(1);
		Assert.False(button.enabled);
		Frames(14);
		Assert.Equal(-(8.889f + left.x), Scene.Find("StoreScreen/leftObjects1").transform.localPosition.x, 2);
		Assert.True(Scene.Find("StoreScreen/rightObjects1").transform.localPosition.x > 8.88f);
		Assert.Equal(5f, Scene.Find("StoreScreen/upObjects1").transform.localPosition.y, 3);
		Assert.Equal(-5f, Scene.Find("StoreScreen/downObjects1").transform.localPosition.y, 3);
		Frames(2);
		Assert.False(Active("StoreScreen"));

		// The button stays disabled through the first eight frames of showing, until the sides are
		// back.
		screen.SetGuiActive(true);
		Frames(8);
		Assert.False(button.enabled);
		Frames(10);
		Assert.Equal(left, Scene.Find("StoreScreen/leftObjects1").transform.localPosition);
		Assert.Equal(up, Scene.Find("StoreScreen/upObjects1").transform.localPosition);
		Assert.True(button.enabled);
	}

	[Fact]
	public void WrongAnswerFlashesTwoMeshesRedTwiceThenStops()
	{
		// The loop counts rising edges of red on mesh 0; mesh 1 must stay white and mesh 2 must
		// match mesh 0 every frame.
		TextMesh[] meshes = (TextMesh[])Scene.Value(Scene.Get<wrong>("Wrong"), "textMeshes");
		Send("Wrong PlayWrongAnim 2");
		int flashes = 0;
		bool red = false;
		for (int i = 0; i < 60; ++i)
		{
			Frames(1);
			Assert.Equal(Color.white, meshes[1].color);
			Assert.Equal(meshes[0].color, meshes[2].color);
			if (meshes[0].color == Color.red && !red)
				flashes++;
			red = meshes[0].color == Color.red;
		}
		Assert.Equal(2, flashes);
		Assert.Equal(Color.white, meshes[0].color);
		Assert.Equal(Color.white, meshes[2].color);
	}

	[Fact]
	public void QuaToolsGiveUnityResults()
	{
		Quaternion turn = Quaternion.Euler(0f, 90f, 0f);
		Assert.Equal(turn, QuaTools.FromToRotation(Quaternion.identity, turn));
		Assert.Equal(Quaternion.identity, QuaTools.FromToRotation(turn, turn));
		Assert.Equal(Vector3.down, QuaTools.GetAxis(new Vector3(0.2f, -0.9f, 0.1f)));
		Assert.Equal(Vector3.back, QuaTools.GetAxis(new Vector3(0.2f, 0.1f, -0.9f)));
		Assert.Equal(Quaternion.Euler(0f, -90f, 0f), QuaTools.RotationToLocalSpace(turn, Quaternion.Euler(0f, 180f, 0f)));
		Quaternion around = QuaTools.FromToAroundAxis(Vector3.right, Vector3.forward, Vector3.up);
		Assert.Equal(Quaternion.AngleAxis(-90f, Vector3.up), around);
		Assert.Equal(Vector3.forward, around * Vector3.right);
	}

	[Fact]
	public void WarningLogsOnceWhilePlayingAndInEditModeOnlyWhenAsked()
	{
		int logged = 0;
		Warning.Logger logger = delegate(string message) { logged++; };
		// Warning.logged is static and survives between tests, so it is reset before each half.
		Warning.logged = false;
		Application.isPlaying = false;
		Warning.Log("edit", logger);
		Assert.Equal(0, logged);
		Warning.Log("edit", logger, true);
		Assert.Equal(1, logged);

		Warning.logged = false;
		Application.isPlaying = true;
		string log = Log(delegate
		{
			// While playing, only the first message is logged; the second, and the third with its
			// own logger, are dropped.
			Warning.Log("first", Scene.Find("Car").transform);
			Warning.Log("second", Scene.Find("Car").transform);
			Warning.Log("third", logger);
		});
		Assert.Contains("first", log);
		Assert.DoesNotContain("second", log);
		Assert.Equal(1, logged);
	}
}
