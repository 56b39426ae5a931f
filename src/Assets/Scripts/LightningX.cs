using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightningX : GameMonoBehaviour
{
#region VARIABLES
	public Texture m_texWhitePixel;
	
	public Color m_colorOverlay;
	public float m_fOverlayStrenght = 0.5f;
	
	private Vector3 m_v3BoltStartPos = Vector3.zero;
	private Vector3 m_v3BoltStartRimPos = Vector3.zero;
	private Vector3 m_v3BoltEndPos = Vector3.zero;
	private List<Vector3> m_listTargetPos = new List<Vector3>();
	private List<Vector3> m_listFinalPos = new List<Vector3>();
	
	//self-explainatory
	public int m_iMaxSubdivisions = 15;
	//maximum amount of targets, the lightning will propgate; you might get less, due to multiple bolts hit a target at once
	public int m_iMaxTargets = 8;
	public float fDuration = 3;
	public float fCurrentTime;
	public float fSpeed = 3;
	public float m_fRandomSpeedOffset = 10f;
	public float m_fSubdivisionOffset = 10f;
	public float m_fBranchStartOffset = 10;
	public float m_fDirectionOffset = 50;
	public float m_fThickness = 3;	
	public Transform m_transXPlanes;
	public Material m_matBolt;
	
	private bool m_bGetTargets = true;
	private bool m_bLocked;
	private int m_listFinalPosCount = 0;
	private Color m_colorBoltOriginal;
	private List<Transform> m_listTransBolts = new List<Transform>();
	public AudioSource m_audioSource;
	private MiAudioSource m_miAudioSource;
	public AudioClip[] m_arraySfxThunder;
	
	private int m_iUpdateStep = 0;
	private int m_iIndexCreate = 0;
	private bool m_bAnimateColor;
#endregion
	
	#region GETTERS
	
	public bool bLocked
	{
		get
		{
			return m_bLocked;
		}
	}
	#endregion

	public override void Awake()
	{
		base.Awake();
		m_miAudioSource = MiAudioSource.miAudioSource(gameObject,m_audioSource);
		//disable mesh rendering
		gameObject.layer = (int)enumLayer.IgnoreAll;
		
		// Each instance registers itself, so ObjectManager holds the last one awakened.
		ObjectManager.s_lightningX = this;
		m_bLocked = false;
		// m_matBolt is a shared material, not a renderer instance, so its original color is
		// restored after each bolt and on quit.
		m_colorBoltOriginal = m_matBolt.GetColor("_Color");
		fCurrentTime = 0;
		
		// Rough size bound for the lists. For example, 8 targets and 15 subdivisions give 9 * 16 +
		// 1 = 145; the lists still grow past it if needed.
		int iCalculatedValue = (m_iMaxTargets + 1) * (m_iMaxSubdivisions + 1) + 1;
		m_listTransBolts.Capacity = iCalculatedValue;
		m_listFinalPos.Capacity = iCalculatedValue;
		m_listTargetPos.Capacity = m_iMaxTargets;
	}
	
	#region FUNCTIONS
	//for bolt tower stun
	public bool createBolt(Vector3 _v3BoltStartPos, Vector3 _v3BoltEndPos, Vector3 _v3Direction)
	{
		return true;
	}

	//creates bolt, it basically renders an animated mesh
	//use setup values from editor; can be chnaged at runtime
	//it gets the muzzle position and the target posiiton
	public bool createBolt(Vector3 _v3BoltStartPos, Vector3 _v3BoltEndPos, Vector3 _v3MouseWorlRimPos, Vector3 _v3Direction)
	{
		//abort, if still animating
		if(m_bLocked)
		{
			// Stays locked until deactivateScript finishes, fDuration seconds after the bolt is
			// fully drawn.
			return false;
		}
		
		//lock and initialize
		m_bLocked = true;
		m_transThis.position = _v3BoltEndPos;
		m_transThis.rotation = Quaternion.FromToRotation(Vector3.up,_v3Direction);
		m_v3BoltStartPos = _v3BoltStartPos;
		m_v3BoltEndPos = _v3BoltEndPos;
		m_v3BoltStartRimPos = _v3MouseWorlRimPos;
		m_bGetTargets = true;
		fCurrentTime = 0;
		
		//enable mesh rendering
		gameObject.layer = 15;
		
		//wait a physics frame, so we can get all objects inbetween the trigger, take it off afterwards
		StartCoroutine(waitForHits());
		
		// Integer Random.Range excludes the maximum, so every clip can play; the array must not be
		// empty.
		m_miAudioSource.PlayOneShot(m_arraySfxThunder[Random.Range(0,m_arraySfxThunder.Length)]);
		return true;
	}
	
	void Update ()
	{
		// Runs one stage per frame: points, sort, connect, then step 3 repeats until all pieces
		// exist. Step 4 idles until deactivateScript resets it.
		switch(m_iUpdateStep)
		{
		case 0:
			addRandomPoints();
			m_iUpdateStep++;
			break;
		case 1:
			sortTargets();
			m_iUpdateStep++;
			break;
		case 2:
			connectTargets();
			m_iUpdateStep++;
			break;
		case 3:
			createLightning();
			break;
		}
	}
	
	void FixedUpdate()
	{
		if(m_bAnimateColor)
		{
			animateColor();
		}
	}
	
	IEnumerator waitForHits()
	{
		//Wait a frame, thank you
		yield return new WaitForFixedUpdate();
		// After one fixed step, the trigger has reported the overlapping targets, so collection
		// stops here.
		gameObject.layer = (int)enumLayer.IgnoreAll;
		//finished hitting, let's go on
		//halt everything, since we have added all midpoints to the list
		m_bGetTargets = false;
		enabled = true;
	}
	
	private void addRandomPoints()
	{
		//faster this way, since making it non-object greezy, avoiding garbage collecting
		m_listFinalPos.Add(m_v3BoltStartRimPos);
		
		//generate starting point; range from the rimpoint to the startpoint
		for( int i=0; i<m_iMaxSubdivisions; i++ )
		{
			Vector3 v3 = Vector3.Lerp( m_v3BoltStartRimPos, m_v3BoltStartPos, (float)i/m_iMaxSubdivisions);
			// Offsets run from 0 to m_fSubdivisionOffset on x and z and are never negative.
			v3 += new Vector3( Random.value*m_fSubdivisionOffset, 0, Random.value*m_fSubdivisionOffset);
			m_listFinalPos.Add(v3);
		}
		
		//add last custom start point
		m_listFinalPos.Add(m_v3BoltStartPos);
		
		// Random points between start & end.
		for( int i=0; i<m_iMaxSubdivisions; i++ )
		{
			Vector3 v3 = Vector3.Lerp( m_v3BoltStartPos, m_v3BoltEndPos, (float)i/m_iMaxSubdivisions);
			v3 += new Vector3( Random.value*m_fSubdivisionOffset, 0, Random.value*m_fSubdivisionOffset);
			 m_listFinalPos.Add(v3);
		}
		
		//Take the value now, since start and end point are not saved as member values
		m_listFinalPos.Add(m_v3BoltEndPos);
		// Main path layout with n subdivisions: rim at 0, rim-to-start points at 1..n, start at n
		// + 1, start-to-end points at n + 2..2n + 1, end at 2n + 2.
		m_listFinalPosCount = m_listFinalPos.Count;
	}
	
	private void sortTargets()
	{
		//order the targets by height, the lowest height will be at index 0
		if(m_listTargetPos.Count != 0)
		{
			// Sorted lowest first, so branches are matched to targets from the lowest upward.
			m_listTargetPos.Sort(new ComparerVectorY());
		}
	}
	
	private void connectTargets()
	{
		//connect the points to the next targets
		if(m_listTargetPos.Count != 0)
		{
			int j=0;
			for(int i=m_iMaxSubdivisions;i<m_listFinalPosCount;i++)
			{
					//check, if new point is going down
					if(m_listFinalPos[i].y < m_listFinalPos[i-1].y)	//this should be the go on; the i stands for which point the calculation should start			
					{
						//check, if end point is within range of start point
						if(m_listFinalPos[i].y < m_listTargetPos[j].y + m_fBranchStartOffset) //the end point should be within a factor of the starting point
						{						
							//create new starting point in the list
							m_listFinalPos.Add(m_listFinalPos[i]);
							//range from the startpoint to the target point of the new branch
							for( int k=0; k<m_iMaxSubdivisions; k++ )
							{
								Vector3 v3 = Vector3.Lerp( m_listFinalPos[i], m_listTargetPos[j], (float)k/m_iMaxSubdivisions);
								v3 += new Vector3( Random.value*m_fSubdivisionOffset, 0, Random.value*m_fSubdivisionOffset);
								m_listFinalPos.Add(v3);
							}
							//add last custom  point
							m_listFinalPos.Add(m_listTargetPos[j]);		
							//take the value of count now, so we don't go through the up there created branches, you don't get branches from a branch
							m_listFinalPosCount = m_listFinalPos.Count;
							
							//get the next path
							if(j < m_listTargetPos.Count - 1)
							{
								j++;
							}
							
							//stop, when no more targets
							else
							{
								//met the condition, so get out
								break;
							}
						}
					}
			}
		}
	}
	
	private void createLightning()
	{
		//create the Xplanes
		for(int i=m_iIndexCreate;i<m_listFinalPos.Count -1;i++)
		{
			m_iIndexCreate++;
			//check, if new point is going down
			if(m_listFinalPos[i].y >= m_listFinalPos[i+1].y)
			{
				//instantiate trans
				Transform trans = (Transform)Instantiate(m_transXPlanes, (m_listFinalPos[i] + m_listFinalPos[i+1]) / 2, Quaternion.LookRotation(m_listFinalPos[i] - m_listFinalPos[i+1]));
				//scaling; include thickness and size
				trans.localScale = new Vector3(m_fThickness,m_fThickness,Vector3.Distance(m_listFinalPos[i],m_listFinalPos[i+1]));
				
				//add it to the bolt objects list
				m_listTransBolts.Add(trans);
			}
			//break, when end of array, or point needs to start again
			else
			{
				break;
			}
		}
		// Count - 2 is the last segment index. The step increment means deactivateScript starts
		// only once per bolt.
		if(m_iIndexCreate >= m_listFinalPos.Count-2)
		{
			StartCoroutine(deactivateScript());
			m_bAnimateColor = true;
			m_iUpdateStep++;
		}
	}
	
	private void animateColor()
	{
		//override color
		float f = (Mathf.Sin(fCurrentTime * fSpeed) + 1) * 0.5f;
		// f stays within 0 to 1, so the color only darkens toward black and back.
		m_matBolt.SetColor("_Color",new Color(m_colorBoltOriginal.r*f,m_colorBoltOriginal.g*f,m_colorBoltOriginal.b*f));
		
		// The random term adds up to m_fRandomSpeedOffset per step, which makes the pulse flicker
		// irregularly.
		fCurrentTime += Time.deltaTime + Random.value * m_fRandomSpeedOffset;
	}
	
	void OnTriggerEnter(Collider _collider)
	{
		//add targets, up to the maximum amount
		if(((c_flagBoltTargets >> _collider.gameObject.layer) & 1) != 0 && m_listTargetPos.Count < m_iMaxTargets && m_bGetTargets)
		{
			// Only layers in c_flagBoltTargets count, only during the one-step window, and at most
			// m_iMaxTargets of them.
			m_listTargetPos.Add(_collider.transform.position);
		}
	}

	public IEnumerator deactivateScript()
	{
		yield return new WaitForSeconds(fDuration);
		m_transThis.position = new Vector3(0,-1000,0);
		m_bAnimateColor = false;
		//stop old animation
		m_listTargetPos.Clear();
		m_listFinalPos.Clear();
		for(int i=0;i<m_listTransBolts.Count;i++)
		{
			Destroy(m_listTransBolts[i].gameObject);
		}
		m_listTransBolts.Clear();
		enabled = false;
		m_iUpdateStep = 0;
		m_iIndexCreate = 0;
		//Back to normal
		m_matBolt.SetColor("_Color",m_colorBoltOriginal);
		//Let it act
		m_bLocked = false;
	}
	
	void OnApplicationQuit()
	{
		//Back to normal
		m_matBolt.SetColor("_Color",m_colorBoltOriginal);
	}
	#endregion
}
