/*
 * Grows a procedural plant from cylinder prefabs, one scale step per physics tick, then lets it
 * sway on a joint and later shrinks it away. StartGrow puts one root branch into the growing list.
 * FixedUpdate stretches each growing branch until it reaches its length, then spawns zero to
 * m_iMaxSubDivs children at its grow point, aimed at target transforms, or a leaf cap where it
 * stops. When no branch is left growing, a ConfigurableJoint is added to the collider rigidbody
 * and the container follows its rotation. StartDie only works once growth is finished; the plant
 * shrinks and returns to Dead, ready for StartGrow again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlantGrow : GameMonoBehaviour {

	/// <summary>
	/// A goal point that branches aim at; m_iBranchesTargetting counts the branches aimed at it, so
	/// new branches go to the least-used target.
	/// </summary>
	private class Target
	{
		public Transform m_transTargetPos;
		public int m_iBranchesTargetting=0;
	}
	/// <summary>
	/// One cylinder in the plant; only the Growing and Finished states are used for branches.
	/// </summary>
	private class Branch
	{
		public GameObject m_gobj;
		public growState m_growState;
		public float m_fDesiredYScale;
		public int m_iLevel;
		public float m_fGrowSpeed;
		
		private Transform m_transParent;
		private Target m_target;
		
		/// <summary>
		/// The desired length shrinks by _fScaleFactor once per level, with a floor of 0.05: with 1
		/// and 0.82, level 2 gives 1 × 0.82 × 0.82 = 0.6724, and level 16 would give about 0.042,
		/// which is raised to 0.05.
		/// </summary>
		public Branch(GameObject _gobj, float _fDesiredYScale, int _iLevel, float _fScaleFactor, float _fGrowSpeed, Transform _transParent=null)
		{
			m_gobj = _gobj;
			m_growState = growState.Growing;
			m_fDesiredYScale = _fDesiredYScale;
			m_iLevel = _iLevel;
			m_fGrowSpeed = _fGrowSpeed;
			for(int i=0; i<m_iLevel; i++)
			{
				m_fDesiredYScale *= _fScaleFactor;
			}
			if(m_fDesiredYScale <= 0.05f)
			{
				m_fDesiredYScale = 0.05f;
			}
			m_transParent = _transParent;
		}

		/// <summary>
		/// The branch is created without a parent and is only attached here, once it is finished,
		/// so from then on it follows its parent's transform.
		/// </summary>
		public void connectParent()
		{
			if(m_transParent)
			{
				m_gobj.transform.parent = m_transParent;
			}
		}

		/// <summary>
		/// Each call adds one to the target's count, so several branches aimed at it raise it
		/// further.
		/// </summary>
		public void addTarget(Target _target)
		{
			m_target = _target;
			m_target.m_iBranchesTargetting++;
		}

	}
	
	/// <summary>
	/// The plant moves Dead → Growing (StartGrow) → Finished (no branch left growing) → Dieing
	/// (StartDie) → Dead (fully shrunk).
	/// </summary>
	private enum growState
	{
		Dead,
		Growing,
		Dieing,
		Finished
	}
	
	public GameObject[] m_arrayPlantCylinders;
	public Transform[] m_arrayTargetPositions;
	public GameObject[] m_arrayLeafCaps;

	/// <summary>
	/// Targets still free for a branch to jump to; a target is removed when a branch jumps to it,
	/// and the list is rebuilt when the plant dies.
	/// </summary>
	private List<Target> m_listTargets;

	private growState m_growStatePlant = growState.Dead;
	private List<Branch> m_listCurrentGrowingBranches;
	/// <summary>
	/// Targets that have been jumped to and are scaling up from zero toward 1.
	/// </summary>
	private List<Transform> m_listCurrentGrowingTargets;
	private List<Transform> m_listCurrentGrowingLeafCaps;

	private int m_iBranchCount;

	public float m_fMaxYScale = 1f;
	public float m_fJitterAroundMaxYScale;
	public Vector3 m_v3ScaleAdd = new Vector3(0.01f, 0.01f, 0.01f);
	public Vector3 m_v3ScaleLeafCapAdd = new Vector3(0.01f, 0.01f, 0.01f);
	public Vector3 m_v3ScaleTargetAdd = new Vector3(0.01f, 0.01f, 0.01f);
	public float m_fMaxRotX = 45f;
	public float m_fMaxRotY = 180f;
	public float m_fMaxRotZ = 45f;
	public float m_fHeight = 8f;
	public float m_fJumpToTargetHeight = 4f;

	public int m_iMaxSubDivs = 2;
	public int m_iUltraSubDivideLevel = 2;
	public int m_iMaxTargetedBranches = 20;

	private Transform m_transPlantContainer;
	/// <summary>
	/// Highest grow-point y seen in this growth; the collider object is kept at this height.
	/// </summary>
	private float m_fActualHeight;
	
	public Transform m_transColliders;
	public GameObject m_gobjBoxCollider;
	public GameObject m_gobjCylinderCollider;
	private Transform m_transParent;
	private Rigidbody m_rigidBody;
	public float m_fScaleFactor = 0.82f;

	private ConfigurableJoint m_fixedJointCollider;
	
	public Vector2 m_v2ScaleSpeedRange  = new Vector2(0.8f, 1.2f);

	public AudioSource m_audioSource;
	private MiAudioSource m_miAudioSource;

	public float m_fBounciness = 100000f;
	public float m_fSpring = 100000f;
	public float m_fDamper = 5000f;

	public bool m_bGrowOnStart = false;

	public Rigidbody m_rigidbodyCollider;

	/// <summary>
	/// The collider rigidbody stays kinematic until growth finishes, and every target starts at
	/// zero scale so it is only shown once a branch reaches it.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		m_rigidBody = m_transColliders.rigidbody;
		m_rigidBody.isKinematic = true;
		m_listCurrentGrowingBranches = new List<Branch>(m_iMaxSubDivs);
		m_listTargets = new List<Target>(m_arrayTargetPositions.Length);
		m_listCurrentGrowingTargets = new List<Transform>(m_arrayTargetPositions.Length);
		m_listCurrentGrowingLeafCaps = new List<Transform>(10);

		for(int i=0; i<m_arrayTargetPositions.Length; i++)
		{
			m_listTargets.Add(new Target());
			m_listTargets[m_listTargets.Count-1].m_transTargetPos = m_arrayTargetPositions[i];
		}

		m_fActualHeight = m_transThis.position.y;
		m_transColliders.position = new Vector3(m_transColliders.position.x, m_fActualHeight, m_transColliders.position.z);

		for(int i=0; i<m_arrayTargetPositions.Length; i++)
		{
			m_arrayTargetPositions[i].localScale = Vector3.zero;
		}

		m_transPlantContainer = m_transThis.parent;
		
		m_gobjBoxCollider.layer = (int)enumLayer.IgnoreAll;
		m_gobjCylinderCollider.layer = (int)enumLayer.IgnoreAll;
		m_transParent = m_transThis.parent;

		m_miAudioSource = MiAudioSource.miAudioSource(gameObject, m_audioSource);

		if(m_bGrowOnStart)
		{
			StartGrow();
		}
	}

	/// <summary>
	/// Only the Growing and Dieing states change the plant here; the target and leaf-cap scaling at
	/// the end runs in every state.
	/// </summary>
	void FixedUpdate ()
	{
		if(m_growStatePlant == growState.Growing)
		{
			// Count is read again each pass, so children added in this loop are grown in the same
			// tick; removing an entry and stepping i back keeps the next entry from being skipped.
			for(int i=0; i<m_listCurrentGrowingBranches.Count; i++)
			{
				Branch branch = m_listCurrentGrowingBranches[i];

				// A branch above level 10 is not grown or removed; it only logs an error each
				// tick.
				if(branch.m_iLevel > 10)
				{
					Debug.LogError("If you see this, call the ZEPHYR!");
				}
				else if(branch.m_growState == growState.Growing)
				{
					Transform transThis = branch.m_gobj.transform;
					Vector3 v3Scale = transThis.localScale;

					// Length grows by m_fGrowSpeed × m_v3ScaleAdd.y per tick: at speed 1.0 and
					// 0.01, a branch with length 0.6724 finishes after 68 ticks.
					transThis.localScale = new Vector3(v3Scale.x, (branch.m_fGrowSpeed * m_v3ScaleAdd.y)+v3Scale.y, v3Scale.z);

					float fGrowPointHeight = branch.m_gobj.GetComponent<GrowPoint>().m_gobjGrowPoint.transform.position.y;

					if(fGrowPointHeight > m_fActualHeight)
					{
						m_fActualHeight = fGrowPointHeight;
					}

					if(transThis.localScale.y >= branch.m_fDesiredYScale)
					{
						branch.m_growState = growState.Finished;

						branch.connectParent();

						Vector3 v3Pos = branch.m_gobj.GetComponent<GrowPoint>().m_gobjGrowPoint.transform.position;

						// Levels below m_iUltraSubDivideLevel always split into m_iMaxSubDivs;
						// deeper levels get one child once more than m_iMaxTargetedBranches
						// branches exist, otherwise a random 0 to m_iMaxSubDivs.
						int iMax;
						if(branch.m_iLevel< m_iUltraSubDivideLevel)
						{
							iMax = m_iMaxSubDivs;
						}
						else
						{
							if(m_iBranchCount > m_iMaxTargetedBranches)
							{
								iMax = 1;
							}
							else
							{
								iMax = UnityEngine.Random.Range(0, m_iMaxSubDivs+1);
							}
						}

						// Below m_fHeight a branch gets at least one child so growth continues; at
						// or above it, no children are made and a leaf cap is placed.
						if(v3Pos.y < m_fHeight)
						{
							if(iMax == 0)
							{
								iMax = 1;
							}
						}
						else
						{
							iMax = 0;
						}

						Quaternion quatForwardRot = Quaternion.identity;

						// At or above m_fJumpToTargetHeight the nearest free target is claimed: it
						// is removed from the free list, starts scaling up, and every child of
						// this branch points straight at it.
						if(v3Pos.y >= m_fJumpToTargetHeight &&  iMax > 0)
						{
							float fMinDistance = float.MaxValue;
							int iClosestTargetIndex = -1;

							for(int j=0; j<m_listTargets.Count; j++)
							{
								float fThisTargetDistance = Vector3.Distance(v3Pos, m_listTargets[j].m_transTargetPos.position);
								if(fThisTargetDistance < fMinDistance)
								{
									fMinDistance = fThisTargetDistance;
									iClosestTargetIndex = j;
								}
							}

							if(iClosestTargetIndex > -1)
							{
								quatForwardRot = Quaternion.LookRotation(m_listTargets[iClosestTargetIndex].m_transTargetPos.position - v3Pos);
								quatForwardRot *= Quaternion.AngleAxis(90f, Vector3.right);

								m_listCurrentGrowingTargets.Add(m_listTargets[iClosestTargetIndex].m_transTargetPos);
								m_listTargets.RemoveAt(iClosestTargetIndex);
							}
						}

						Target target = null;
						for(int j=0; j<iMax; j++)
						{
							Quaternion quatRot;


							// Without a claimed target, each child aims at the least-targeted free
							// target, taking the first with no branches at once.
							if(quatForwardRot == Quaternion.identity)
							{
								Vector3 v3TargetPos = v3Pos;

								int iClosestTargetIndex = -1;
								int iMinNumberOfBranchesTargettingTarget = int.MaxValue;

								for(int k=0; k<m_listTargets.Count; k++)
								{
									int thisTargetNumBranchesTargetting = m_listTargets[k].m_iBranchesTargetting;
									if(thisTargetNumBranchesTargetting == 0)
									{
										iClosestTargetIndex = k;
										break;
									}
									else if(thisTargetNumBranchesTargetting < iMinNumberOfBranchesTargettingTarget)
									{
										iMinNumberOfBranchesTargettingTarget = thisTargetNumBranchesTargetting;
										iClosestTargetIndex = k;
									}
								}

								if(iClosestTargetIndex > -1)
								{
									target = m_listTargets[iClosestTargetIndex];

									// Only y and z come from the target; x stays at the grow
									// point, so the aim lies in the plane of constant x, before a
									// random twist about y and tilt about z.
									v3TargetPos.z = target.m_transTargetPos.position.z;

									v3TargetPos.y = target.m_transTargetPos.position.y;

									quatRot = Quaternion.LookRotation(v3TargetPos - v3Pos);
									quatRot *= Quaternion.AngleAxis(90f, Vector3.right);
									quatRot *= Quaternion.AngleAxis(UnityEngine.Random.Range(-m_fMaxRotY, m_fMaxRotY), Vector3.up);
									quatRot *= Quaternion.AngleAxis(UnityEngine.Random.Range(-m_fMaxRotZ, m_fMaxRotZ), Vector3.forward);
								}
								else
								{
									// With no free targets left the child gets a random tilt of up
									// to ±m_fMaxRotX, ±m_fMaxRotY and ±m_fMaxRotZ degrees.
									quatRot = Quaternion.AngleAxis(UnityEngine.Random.Range(-m_fMaxRotX, m_fMaxRotX), Vector3.right);
									quatRot *= Quaternion.AngleAxis(UnityEngine.Random.Range(-m_fMaxRotY, m_fMaxRotY), Vector3.up);
									quatRot *= Quaternion.AngleAxis(UnityEngine.Random.Range(-m_fMaxRotZ, m_fMaxRotZ), Vector3.forward);
								}
							}
							else
							{
								quatRot = quatForwardRot;
							}

							addNewBranch(v3Pos, quatRot, branch.m_iLevel+1, transThis);


							if(target != null)
							{
								// The newest list entry is the branch that addNewBranch just
								// added, so the chosen target's count goes up by one.
								m_listCurrentGrowingBranches[m_listCurrentGrowingBranches.Count-1].addTarget(target);
							}
						}

						if(iMax == 0)
						{
							addNewLeafCap(v3Pos, branch.m_gobj.transform);
						}
					}
				}
				else
				{
					m_listCurrentGrowingBranches.RemoveAt(i);
					i--;
				}
			}

			// Growth ends here: the joint locks the colliders in place and lets them swing about x
			// and z within soft limits using m_fBounciness, m_fSpring and m_fDamper; the anchor is
			// set to the plant's base.
			if(m_listCurrentGrowingBranches.Count == 0)
			{
				m_growStatePlant = growState.Finished;

				m_fixedJointCollider = m_transColliders.gameObject.AddComponent<ConfigurableJoint>();
				m_fixedJointCollider.anchor = new Vector3(0f, m_transThis.position.y-m_transColliders.position.y, 0f);
				m_fixedJointCollider.xMotion = ConfigurableJointMotion.Locked;
				m_fixedJointCollider.yMotion = ConfigurableJointMotion.Locked;
				m_fixedJointCollider.zMotion = ConfigurableJointMotion.Locked;
				m_fixedJointCollider.angularXMotion = ConfigurableJointMotion.Limited;
				m_fixedJointCollider.angularYMotion = ConfigurableJointMotion.Locked;
				m_fixedJointCollider.angularZMotion = ConfigurableJointMotion.Limited;

				SoftJointLimit softJointLimit = new SoftJointLimit();
				softJointLimit.bounciness = m_fBounciness;
				softJointLimit.spring = m_fSpring;
				softJointLimit.damper = m_fDamper;

				m_fixedJointCollider.angularZLimit = softJointLimit;
				m_fixedJointCollider.lowAngularXLimit = softJointLimit;
				m_fixedJointCollider.highAngularXLimit = softJointLimit;

				// Turning off kinematic lets physics move the colliders; the rotation copy at the
				// end of FixedUpdate then passes that sway on to the plant.
				m_rigidBody.isKinematic = false;
			}
			m_transColliders.position = new Vector3(m_transColliders.position.x, m_fActualHeight, m_transColliders.position.z);
		}
		else if(m_growStatePlant == growState.Finished)
		{

		}
		else if(m_growStatePlant == growState.Dieing)
		{
			// The whole container shrinks by m_v3ScaleAdd per tick until its y scale reaches zero
			// or less.
			if(m_transPlantContainer.localScale.y > 0f)
			{
				m_transPlantContainer.localScale -= m_v3ScaleAdd;
			}
			else
			{
				m_transPlantContainer.localScale = Vector3.zero;

				// The first child of this transform is destroyed, then targets are hidden again
				// and rebuilt with zero counts, so a later StartGrow begins from scratch.
				Destroy(m_transThis.GetChild(0).gameObject);

				for(int i=0; i<m_arrayTargetPositions.Length; i++)
				{
					m_arrayTargetPositions[i].localScale = Vector3.zero;
				}

				m_listTargets.Clear();
				for(int i=0; i<m_arrayTargetPositions.Length; i++)
				{
					m_listTargets.Add(new Target());
					m_listTargets[m_listTargets.Count-1].m_transTargetPos = m_arrayTargetPositions[i];
				}


				m_growStatePlant = growState.Dead;
				
				m_gobjBoxCollider.layer = (int)enumLayer.IgnoreAll;
				m_gobjCylinderCollider.layer = (int)enumLayer.IgnoreAll;
			}

			m_transColliders.position = new Vector3(m_transColliders.position.x, m_fActualHeight, m_transColliders.position.z);
		}


		for(int i=0; i<m_listCurrentGrowingTargets.Count; i++)
		{
			Transform trans = m_listCurrentGrowingTargets[i];
			if(trans.localScale.x < 1f)
			{
				trans.localScale += m_v3ScaleTargetAdd;
			}
			else
			{
				m_listCurrentGrowingTargets.RemoveAt(i);
				i--;
			}
		}

		for(int i=0; i<m_listCurrentGrowingLeafCaps.Count; i++)
		{
			Transform trans = m_listCurrentGrowingLeafCaps[i];
			if(trans.localScale.x < 2f)
			{
				trans.localScale += m_v3ScaleLeafCapAdd;
			}
			else
			{
				m_listCurrentGrowingLeafCaps.RemoveAt(i);
				i--;
			}
		}

		// While the collider rigidbody is awake, the plant's parent copies its rotation.
		if(!m_rigidbodyCollider.IsSleeping())
		{
			m_transParent.rotation = m_transColliders.rotation;
		}
	}


	/// <summary>
	/// Gathers every MeshFilter in this object and its children, bakes each with its local-to-world
	/// matrix into one merged mesh, and sets each source object inactive. GetComponentsInChildren
	/// includes this object, so it may be deactivated in the loop; the last line turns it back on.
	/// </summary>
	private void combineMesh()
	{
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		for (int i = 0; i < meshFilters.Length; i++)
		{	
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			meshFilters[i].gameObject.SetActive(false);
		}
		
		Transform transformTarget = transform;
		
		transformTarget.GetComponent<MeshFilter>().mesh = new Mesh();
		transformTarget.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, true);
		transformTarget.gameObject.SetActive(true);
	}

	#region custom methods
	/// <summary>
	/// Only a Dead plant can start; the sound plays unless the plant grows from Awake. The root
	/// branch starts at level 0 at this transform's pose and joins it once finished.
	/// </summary>
	public void StartGrow()
	{
		if(m_growStatePlant == growState.Dead)
		{
			if(!m_bGrowOnStart)
			{
				m_miAudioSource.play();
			}
			m_transPlantContainer.gameObject.layer = (int)enumLayer.plant;
			m_transPlantContainer.localScale = Vector3.one;
			m_growStatePlant = growState.Growing;
			m_iBranchCount = 0;
			addNewBranch(m_transThis.position, m_transThis.rotation, 0, m_transThis);
			m_fActualHeight = m_transThis.position.y;
			m_gobjBoxCollider.layer = (int)enumLayer.plant;
			m_gobjCylinderCollider.layer = (int)enumLayer.plant;
		}
		else
		{
			Debug.LogWarning("Cant grow, already finished!");
		}
	}

	/// <summary>
	/// Only a Finished plant can start dying: the joint is removed and the rigidbody made kinematic
	/// again, and the lists are cleared so leftover caps and targets stop scaling.
	/// </summary>
	public void StartDie()
	{
		if(m_growStatePlant == growState.Finished)
		{
			Destroy(m_fixedJointCollider);
			m_rigidBody.isKinematic = true;
			m_listCurrentGrowingLeafCaps.Clear();
			m_listCurrentGrowingBranches.Clear();
			m_listCurrentGrowingTargets.Clear();
			m_transPlantContainer.gameObject.layer = (int)enumLayer.IgnoreAll;
			m_growStatePlant = growState.Dieing;
			return;
		}
		Debug.LogWarning("Cant die now, not finished growing!");
	}

	/// <summary>
	/// Picks a random cylinder prefab. Its length is m_fMaxYScale plus or minus
	/// m_fJitterAroundMaxYScale, and its speed is random within m_v2ScaleSpeedRange. It returns
	/// without adding anything when s_Player is null, and logs an exception instead of adding.
	/// </summary>
	private void addNewBranch(Vector3 _v3Pos, Quaternion _quatRot, int _iLevel, Transform _transParent=null)
	{
		if(s_Player == null)
		{
			return;
		}

		try
		{
			GameObject gobjBranch = (GameObject)Instantiate(m_arrayPlantCylinders[UnityEngine.Random.Range(0, m_arrayPlantCylinders.Length)], _v3Pos, _quatRot);
			float fMaxYScale = m_fMaxYScale + UnityEngine.Random.Range(-m_fJitterAroundMaxYScale, m_fJitterAroundMaxYScale);
			m_listCurrentGrowingBranches.Add(new Branch(gobjBranch, fMaxYScale, _iLevel, m_fScaleFactor, UnityEngine.Random.Range(m_v2ScaleSpeedRange.x, m_v2ScaleSpeedRange.y), _transParent));
			Branch branch = m_listCurrentGrowingBranches[m_listCurrentGrowingBranches.Count-1];
			// The width on x and z is set to the branch's final length, and y starts at 0, so
			// shorter, deeper branches are also thinner.
			branch.m_gobj.transform.localScale = new Vector3(branch.m_fDesiredYScale, 0f, branch.m_fDesiredYScale);
			m_iBranchCount++;
			return;
		}
		catch(Exception _exception)
		{
			Debug.LogError("PlantGrow: a branch could not be added: " + _exception.Message);
		}
	}

	/// <summary>
	/// The cap gets a random whole-degree turn about y, starts at zero scale, and grows in
	/// FixedUpdate until its x scale reaches 2.
	/// </summary>
	private void addNewLeafCap(Vector3 _v3Pos, Transform _transParent)
	{
		Quaternion quatRot = Quaternion.identity;
		quatRot *= Quaternion.AngleAxis((float)UnityEngine.Random.Range(-180, 180), Vector3.up);
		GameObject gobjLeafCap = (GameObject)Instantiate(m_arrayLeafCaps[UnityEngine.Random.Range(0, m_arrayLeafCaps.Length)], _v3Pos, quatRot);
		gobjLeafCap.transform.localScale = Vector3.zero;
		gobjLeafCap.transform.parent = _transParent;
		m_listCurrentGrowingLeafCaps.Add(gobjLeafCap.transform);
	}

	#endregion /* custom methods */
}
