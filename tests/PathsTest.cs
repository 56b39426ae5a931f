// objects moving on MiPaths, driven by AutoMove, reactions and the nearest time position.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PathsTest : GameTest
{
	/// <summary>
	/// four points at height -100, 20 apart on x, alternating between z 0 and 10; WP i is placed at
	/// s_arPoints[i]
	/// </summary>
	private static readonly Vector3[] s_arPoints = { new Vector3(0f, -100f, 0f), new Vector3(20f, -100f, 10f), new Vector3(40f, -100f, 0f), new Vector3(60f, -100f, 10f) };

	// a path whose WayPoints are its children, named in their order (made here out of order)
	public static MiPath path(string _strName, System.Action<GameObject> _setup = null)
	{
		// the WayPoints are attached in the order 2, 0, 3, 1, and _setup runs only after all four
		// are children
		return Scenes.make<MiPath>(_strName, p =>
		{
			foreach (int i in new[] { 2, 0, 3, 1 })
			{
				WayPoint wp = new GameObject("WP" + i).AddComponent<WayPoint>();
				wp.transform.position = s_arPoints[i];
				wp.transform.parent = p.transform;
			}
			if (_setup != null)
				_setup(p.gameObject);
		});
	}

	[Fact]
	public void movingObjectDrivenByAutoMoveGoesThroughItsWayPointsInOrder()
	{
		MiPath miPath = path("Path", go => go.AddComponent<AutoMove>().StartMode = AutoMove.startMode.Auto);
		AutoMove autoMove = miPath.GetComponent<AutoMove>();
		// AutoMove is added with StartMode Auto through path's _setup, then slowed to speed 0.5
		autoMove.speed = 0.5f;
		MovingOnPathObject mover = Scenes.make<MovingOnPathObject>("Gondola", m =>
		{
			m.sourcePath = miPath;
			m.interpolateMovement = false;
			m.actDependencies.Add(autoMove);
		});
		Engine.Frame();
		// one frame later the WayPoints are in name order, although they were attached out of
		// order
		Assert.Equal(new[] { "WP0", "WP1", "WP2", "WP3" }, System.Array.ConvertAll(miPath.WayPoints, wp => wp.name));

		List<int> listReached = new List<int>();
		// each point is recorded the first time the gondola comes within 1 unit of it, so the list
		// holds the order of arrival
		for (int iFrame = 0; iFrame < 150; iFrame++)
		{
			Engine.Frame();
			for (int i = 0; i < s_arPoints.Length; i++)
				if (!listReached.Contains(i) && Vector3.Distance(mover.transform.position, s_arPoints[i]) < 1f)
					listReached.Add(i);
		}
		Assert.Equal(new[] { 0, 1, 2, 3 }, listReached.ToArray());
		Assert.Equal(s_arPoints[3], mover.transform.position);
		// at the end AutoMove has stopped with the path's time at 1 and the gondola exactly on WP3
		Assert.Equal(1f, miPath.ActualTimePos);
		Assert.False(autoMove.Playing);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void reactionSetsTheTimePosAndTheNearestTimePosFollowsAnObject()
	{
		MiPath miPath = path("Path");
		MiPath miPathMirror = path("Mirror");
		// SynchTimePos copies miPath's time onto Mirror, and the gondola rides the mirror, so a
		// change to miPath's time moves the gondola
		miPath.gameObject.AddComponent<SynchTimePos>().targetPath = miPathMirror;
		MovingOnPathObject mover = Scenes.make<MovingOnPathObject>("Gondola", m => { m.sourcePath = miPathMirror; m.interpolateSpeed = 0.2f; });
		ReactionSetPathTimePos reaction = Scenes.make<ReactionSetPathTimePos>("SetTime", r => r.m_pathToMove = miPath);
		Engine.Frame();

		// a reaction moves the path's time: the mirror follows, the gondola glides there
		reaction.m_reactionData.m_fValue = 1f;
		reaction.react();
		Engine.Frame();
		Assert.Equal(1f, miPathMirror.ActualTimePos);
		// with interpolateSpeed 0.2 the gondola's own time lags behind the target 1, still under
		// 0.5 one frame after the reaction
		Assert.True(mover.m_fInterpolatedTimePos > 0f && mover.m_fInterpolatedTimePos < 0.5f);
		Engine.Frames(100);
		Assert.True(Vector3.Distance(mover.transform.position, s_arPoints[3]) < 0.1f);

		// an object beside the path sets the path to the nearest point
		SetPathToNearestTimePos nearest = Scenes.make<SetPathToNearestTimePos>("Seeker", s => { s.sourcePath = miPath; s.transform.position = new Vector3(40f, -100f, -5f); });
		// the seeker stands 5 units beside WP2 (40, -100, 0) on z, so the nearest time is about
		// two thirds along the four points and the distance is about 5
		Engine.Frames(2);
		Assert.InRange(miPath.ActualTimePos, 0.6f, 0.73f);
		Assert.True(Vector3.Distance(miPath.BezierObject.CreateBezierForTimePos(miPath.ActualTimePos), s_arPoints[2]) < 0.5f);
		Assert.InRange(nearest.DistanceToNearestTimePos, 4.5f, 5.01f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void keyFramesTurnAndZoomTheCameraBetweenThem()
	{
		// KeyFrames that only turn around y, in uneven steps, each with its own field of view
		float[] arYaw = { 0f, 10f, 60f, 70f }, arFov = { 40f, 60f, 20f, 80f };
		// KeyFrame i is placed at s_arPoints[i] and turned only around y by arYaw[i]
		MiPath miPath = Scenes.make<MiPath>("Path", p =>
		{
			for (int i = 0; i < 4; i++)
			{
				KeyFrame kf = new GameObject("KF" + i).AddComponent<KeyFrame>();
				kf.transform.position = s_arPoints[i];
				kf.transform.rotation = Quaternion.Euler(0f, arYaw[i], 0f);
				kf.fovZoom = arFov[i];
				kf.transform.parent = p.transform;
			}
		});
		Camera cam = null;
		KeyFrameInterpolator interpolator = Scenes.make<KeyFrameInterpolator>("Rig", k =>
		{
			k.sourcePath = miPath;
			MovingOnPathObject mover = k.gameObject.AddComponent<MovingOnPathObject>();
			mover.sourcePath = miPath;
			mover.interpolateMovement = false;
			cam = new GameObject("Cam").AddComponent<Camera>();
			cam.transform.parent = k.transform;
		});
		Engine.Frame();

		// at a KeyFrame the camera has its view, halfway between two the mean zoom and the squad spline's turn (35 degrees here)
		foreach (float[] arCase in new[] { new[] { 1f / 3f, 60f, 10f }, new[] { 0.5f, 40f, 35f }, new[] { 1f, 80f, 70f } })
		{
			// each case is a time, its field of view and its yaw: time 1/3 is KF1 (60, 10
			// degrees), 0.5 lies halfway between KF1 and KF2 with a zoom of (60 + 20) / 2 = 40,
			// and time 1 is KF3 (80, 70 degrees)
			miPath.ActualTimePos = arCase[0];
			Engine.Frame();
			Assert.Equal(arCase[1], cam.fieldOfView, 3);
			Assert.True(Vector3.Angle(interpolator.transform.forward, Quaternion.Euler(0f, arCase[2], 0f) * Vector3.forward) < 0.2f);
			// with interpolation off, the rig stands on the path's Bezier point for the same time
			Assert.True(Vector3.Distance(interpolator.transform.position, miPath.BezierObject.CreateBezierForTimePos(arCase[0])) < 0.01f);
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void theObjectMovesOnTheMirrorOfThePathNearestToTheSeeker()
	{
		MiPath[] arPaths = new MiPath[4];
		for (int i = 0; i < 4; i++)
			arPaths[i] = path("Path" + i, go => go.transform.position = new Vector3(0f, 0f, i % 2 * 50f));
		// Path0 drives Path2 and Path1 drives Path3, so the gondola can only be moved onto a
		// mirror
		arPaths[0].gameObject.AddComponent<SynchTimePos>().targetPath = arPaths[2];
		arPaths[1].gameObject.AddComponent<SynchTimePos>().targetPath = arPaths[3];
		MovingOnPathObject mover = Scenes.make<MovingOnPathObject>("Gondola", m => { m.sourcePath = arPaths[2]; m.interpolateMovement = false; });
		// the seeker holds one SetPathToNearestTimePos for each driving path;
		// SetMovingObjectToNearestPath takes the nearer one and puts the gondola on the path it
		// drives
		SetMovingObjectToNearestPath seeker = Scenes.make<SetMovingObjectToNearestPath>("Seeker", s =>
		{
			s.gameObject.AddComponent<SetPathToNearestTimePos>().sourcePath = arPaths[0];
			s.gameObject.AddComponent<SetPathToNearestTimePos>().sourcePath = arPaths[1];
			s.movingOnPathObject = mover;
			s.transform.position = s_arPoints[1] + new Vector3(0f, 0f, 53f);
		});
		Engine.Frames(2);
		// 53 units over WP1 the seeker is 3 from Path1 and 53 from Path0, so the gondola lands on
		// Path3 at WP1 shifted 50 on z
		Assert.Same(arPaths[1], seeker.NearestPath);
		Assert.Same(arPaths[3], mover.sourcePath);
		Assert.True(Vector3.Distance(mover.transform.position, s_arPoints[1] + new Vector3(0f, 0f, 50f)) < 0.5f);

		// now 2 from WP2 of Path0, so the gondola switches to Path2 and sits at WP2
		seeker.transform.position = s_arPoints[2] + new Vector3(0f, 0f, 2f);
		Engine.Frames(2);
		Assert.Same(arPaths[2], mover.sourcePath);
		Assert.True(Vector3.Distance(mover.transform.position, s_arPoints[2]) < 0.5f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void aSeekerAtTheOriginFindsItsNearestTimePosAndBiasWeighsTheTangentsHalves()
	{
		// shifted by (-40, 100, 0), WP2 lands on the origin where the seeker stands, which is why
		// the distance stays under 0.5
		MiPath miPath = path("Path", go => go.transform.position = new Vector3(-40f, 100f, 0f));
		SetPathToNearestTimePos nearest = Scenes.make<SetPathToNearestTimePos>("Seeker", s => s.sourcePath = miPath);
		Engine.Frames(2);
		Assert.InRange(miPath.ActualTimePos, 0.6f, 0.73f);
		Assert.True(nearest.DistanceToNearestTimePos < 0.5f);

		// bias 0.5: three quarters of the way in, a quarter of the way out
		WayPoint wp = miPath.WayPoints[1];
		wp.bias = 0.5f;
		// with WP0 (0, -100, 0), WP1 (20, -100, 10) and WP2 (40, -100, 0), the incoming half (20,
		// 0, 10) times 0.75 plus the outgoing half (20, 0, -10) times 0.25 gives (20, 0, 5)
		Vector3 v3Expected = (wp.Position - miPath.WayPoints[0].Position) * 0.75f + (miPath.WayPoints[2].Position - wp.Position) * 0.25f;
		Assert.True(Vector3.Distance(v3Expected, PathUtils.CalculateTangent(miPath.WayPoints, 1)) < 0.001f);
		Assert.Empty(Engine.Exceptions);
	}
}
