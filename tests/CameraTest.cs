// the camera follows the balloon and stays in the rectangle of the level field.
using UnityEngine;
using Xunit;

public class CameraTest : GameTest
{
	/// <summary>
	/// A bare GameObject at a world position, used as a corner for the camera field or the
	/// viewport.
	/// </summary>
	static Transform point(string _strName, Vector3 _v3Pos)
	{
		Transform trans = new GameObject(_strName).transform;
		trans.position = _v3Pos;
		return trans;
	}

	// the level field the camera keeps to
	static CalcCamMoveRect camRect()
	{
		// The corners span x -300 to 300 and z -200 to 200 at y -200. CalcCamMoveRect derives
		// m_rectCam from them.
		Transform transA = point("CornerA", new Vector3(-300f, -200f, -200f)), transB = point("CornerB", new Vector3(300f, -200f, 200f));
		return Scenes.make<CalcCamMoveRect>("CamRect", c => { c.m_transCornerA = transA; c.m_transCornerB = transB; });
	}

	[Fact]
	public void theCameraFollowsTheBalloonWithinItsRectangle()
	{
		Camera cam = Flight.camera();
		Player player = Flight.player(new Vector3(0f, -100f, 0f));
		CalcCamMoveRect rect = camRect();
		// The player is inactive while KeepOnScreen is added and set up, so the component wakes on
		// SetActive(true) with its fields already filled.
		player.gameObject.SetActive(false);
		KeepOnScreen keep = player.gameObject.AddComponent<KeepOnScreen>();
		keep.m_alcCamMoveRect = rect;
		// A curve that is 0 from time 0 to 1, so the start zoom adds nothing.
		keep.m_acCamStartZoom = AnimationCurve.Linear(0f, 0f, 1f, 0f);
		player.gameObject.SetActive(true);
		Engine.Frames(2);

		player.rigidbody.velocity = new Vector3(2f, 0f, 1f);
		Engine.Frames(100);
		Assert.InRange(InGameStats.m_fTotalDistance, 4.3f, 4.7f);	// 2 s at 2.24 a second
		Assert.Equal(0f, cam.transform.position.x, 3);	// still within 50 px of the screen's middle: the camera stays
		Engine.Frames(100);
		Vector3 v3Cam = cam.transform.position;
		Assert.True(v3Cam.x > player.transform.position.x && v3Cam.x < rect.m_rectCam.xMax && v3Cam.z > player.transform.position.z && v3Cam.z < rect.m_rectCam.yMin);	// looking ahead
		Vector3 v3Screen = cam.WorldToScreenPoint(player.transform.position);
		Assert.True(new Rect(0f, 0f, Screen.width, Screen.height).Contains(new Vector2(v3Screen.x, v3Screen.y)));
		// The camera moves only in x and z; its height stays 0.
		Assert.Equal(0f, cam.transform.position.y, 3);

		// Far outside the field on both x and z, so the camera runs into the rectangle's corner.
		player.transform.position = new Vector3(1000f, -100f, 1000f);
		Engine.Frames(100);
		Assert.Equal(rect.m_rectCam.xMax, cam.transform.position.x, 2);	// the field's edge stops it
		Assert.Equal(rect.m_rectCam.yMin, cam.transform.position.z, 2);
		Assert.Equal(200f, cam.ViewportToWorldPoint(new Vector3(1f, 1f, 200f)).z, 2);	// showing no more than the field
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void moveWithPlayerFollowsOffScreenAndACloudStaysInTheField()
	{
		// MoveWithPlayer moves the camera only once the balloon leaves the screen rectangle. 50
		// frames at 20 units a second cover 1 s and 20 units with x still at 0, and 200 more
		// frames carry it past 10.
		Camera cam = Flight.camera();
		Player player = Flight.player(new Vector3(0f, -100f, 0f));
		player.gameObject.SetActive(false);
		player.gameObject.AddComponent<MoveWithPlayer>().m_camToMove = cam;
		player.gameObject.SetActive(true);
		CalcCamMoveRect rect = camRect();
		// No gravity, so only KeepOnScreenCloud moves the cloud.
		KeepOnScreenCloud cloud = Scenes.make<KeepOnScreenCloud>("Cloud", c => { c.gameObject.AddComponent<Rigidbody>().useGravity = false; c.transform.position = new Vector3(0f, -50f, 0f); c.m_calcCamMoveRect = rect; });
		Engine.Frames(2);

		player.rigidbody.velocity = new Vector3(20f, 0f, 0f);
		Engine.Frames(50);
		Assert.Equal(0f, cam.transform.position.x, 3);	// still inside the screen rectangle
		Engine.Frames(200);
		Assert.True(cam.transform.position.x > 10f);

		// Out of the field on x and z. One frame clamps it to (300, -50, -200): x to CornerB's
		// 300, z to the -200 edge, and y untouched.
		cloud.transform.position = new Vector3(500f, -50f, -900f);
		Engine.Frames(1);
		Assert.Equal(new Vector3(300f, -50f, -200f), cloud.transform.position);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void theSwitchTakesTheTaggedMainCameraAndAViewportFramesItsCorners()
	{
		Camera camMinimap = Scenes.make<Camera>("MinimapCamera", c => c.orthographic = true);
		// Rotated 90 degrees about x so it looks straight down at the corners at y -100.
		Camera camMain = Scenes.make<Camera>("Main Camera", c => { c.gameObject.tag = "MainCamera"; c.transform.rotation = Quaternion.Euler(90f, 0f, 0f); });
		Scenes.make<ActivateCorrectMainCamera>("CameraSwitch", a => a.camMinimapCamera = camMinimap);
		// No frame is stepped first, so cameraMain must be the tagged camera as soon as the switch
		// is made.
		Assert.Same(camMain, ActivateCorrectMainCamera.cameraMain);

		Transform transTopLeft = point("TopLeft", new Vector3(-50f, -100f, 50f)), transBottomRight = point("BottomRight", new Vector3(50f, -100f, -50f));
		UIViewport viewport = Scenes.make<UIViewport>("Viewport", v => { v.gameObject.AddComponent<Camera>().orthographic = true; v.topLeft = transTopLeft; v.bottomRight = transBottomRight; v.fullSize = 2f; });
		Engine.Frames(1);
		Vector3 v3TopLeft = camMain.WorldToScreenPoint(transTopLeft.position), v3BottomRight = camMain.WorldToScreenPoint(transBottomRight.position);
		// The viewport rect is the corners' screen positions divided by the screen size. Left and
		// right come from the x values, bottom from BottomRight's y and top from TopLeft's y.
		Rect rect = viewport.camera.rect;
		Assert.Equal(v3TopLeft.x / Screen.width, rect.xMin, 4);
		Assert.Equal(v3BottomRight.x / Screen.width, rect.xMax, 4);
		Assert.Equal(v3BottomRight.y / Screen.height, rect.yMin, 4);
		Assert.Equal(v3TopLeft.y / Screen.height, rect.yMax, 4);
		Assert.True(rect.width > 0.5f && rect.width < 1f);
		// With fullSize at 2, the orthographic size comes out as twice the rect height.
		Assert.Equal(2f * rect.height, viewport.camera.orthographicSize, 4);
		Assert.Empty(Engine.Exceptions);
	}
}
