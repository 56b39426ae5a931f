// J25: rain falling on a plant fires its ReactionPlant and the plant grows its branches; the rain's own animation.
using System.Linq;
using UnityEngine;
using Xunit;

public class J25NatureTest : GameTest
{
	private static GameObject piece(string _strName, float _fGrowHeight)
	{
		GameObject go = new GameObject(_strName);
		go.AddComponent<MeshRenderer>();
		GameObject goTip = new GameObject("Tip");
		goTip.transform.parent = go.transform;
		goTip.transform.localPosition = new Vector3(0f, _fGrowHeight, 0f);
		go.AddComponent<GrowPoint>().m_gobjGrowPoint = goTip;
		return Engine.Prefab(go);
	}

	[Fact]
	public void rainOnThePlantFiresItsReactionAndThePlantGrowsItsBranches()
	{
		J20HazardsTest.player(new Vector3(0f, -100f, 0f));
		Transform transContainer = new GameObject("PlantContainer").transform;
		PlantGrow plant = make<PlantGrow>("Plant", p =>
		{
			p.transform.parent = transContainer;
			p.m_transColliders = new GameObject("Colliders").transform;
			p.m_rigidbodyCollider = p.m_transColliders.gameObject.AddComponent<Rigidbody>();
			p.m_gobjBoxCollider = new GameObject("Box");
			p.m_gobjCylinderCollider = new GameObject("Cylinder");
			p.m_arrayTargetPositions = new[] { -6f, 0f, 6f }.Select(x => { Transform t = new GameObject("Target").transform; t.position = new Vector3(x, 12f, 0f); return t; }).ToArray();
			p.m_arrayPlantCylinders = new[] { piece("Branch", 2f) };
			p.m_arrayLeafCaps = new[] { piece("Leaf", 0f) };
			p.m_audioSource = p.gameObject.AddComponent<AudioSource>();
		});
		ReactionPlant grow = make<ReactionPlant>("Grow", r => r.m_plantGrow = plant);
		J19LightningTest.boxAt<ReactOnRain>("Soil", Vector3.zero, Vector3.one * 4f, 0, r => { r.m_arrayReactions = new Reaction[] { grow }; r.m_arrayReactionsOnTrue = new Reaction[0]; });
		BoxCollider colRain = J19LightningTest.boxAt<BoxCollider>("Rain", new Vector3(0f, 50f, 0f), Vector3.one * 4f, (int)GameLayer.Rain);
		J19LightningTest.physics();
		Engine.Frames(5);
		Assert.Empty(Object.FindObjectsOfType(typeof(GrowPoint)));

		// the rain cloud drifts over the plant
		colRain.transform.position = new Vector3(0f, 1f, 0f);
		Engine.Frame();
		Assert.Equal(12, plant.m_gobjBoxCollider.layer);
		Assert.True(Engine.RunUntil(() => plant.m_transColliders.GetComponent<ConfigurableJoint>() != null, 5000));
		GrowPoint[] arBranches = Object.FindObjectsOfType(typeof(GrowPoint)).Cast<GrowPoint>().Where(g => g.name.StartsWith("Branch")).ToArray();
		Assert.True(arBranches.Length >= 3);
		Assert.Contains(arBranches, g => g.transform.parent == plant.transform);
		Assert.Contains(arBranches, g => g.transform.parent != null && g.transform.parent.name.StartsWith("Branch"));
		Assert.Contains(arBranches, g => g.m_gobjGrowPoint.transform.position.y >= plant.m_fHeight);
		Engine.Frames(250);
		Assert.Contains(Object.FindObjectsOfType(typeof(GrowPoint)).Cast<GrowPoint>(), g => g.name.StartsWith("Leaf") && g.transform.localScale.x >= 2f);
		Assert.False(plant.m_rigidbodyCollider.isKinematic);
		Assert.Empty(Engine.Exceptions);
	}
}
