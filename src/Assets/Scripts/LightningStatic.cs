using UnityEngine;
using System.Collections;

public class LightningStatic : GameMonoBehaviour 
{
	#region VARIABLES
	//####### CONFIGURABLE ########
	//starting point
	public Transform m_transStart;
	//endpoint
	public Transform m_transEnd;
	//initial delay
	public float m_fStartDelay = 0.5f;
	//the prefab to clone for visualisation
	public Transform m_transXPlanes;
	//the prefab to clone for visualisation; static
	public Transform m_transXPlanesStatic;
	//maximum amount of subdivisions; min 2
	public int m_iMaxSubdivisions = 8;
	//An arbitrary offset
	public float m_fSubdivisionOffset = 10;
	//The thickness of the bolts
	public float m_fThickness = 3;
	//If bolts are static or animated
	public bool m_bStatic = false;
	public float m_fScaleOffset = 1;
	public int m_iAnimDelay = 1;
	private Transform[] m_arrayTransBolts;
	
	//the array, where all final points are stored; Since endpoint of one Xplane is the same endpoint of the next Xplane, m_iMaxSubdivisions + 1 gets stored
	private Vector3[] m_arrayFinalPos;
	//for static storage
	private Vector3[] m_arrayStartPos;
	//the renderer of the bolt
	public Renderer m_renderVis;
	//lenght of arrays
	private int m_iArrayLenght = 0;
	private int m_iIterator=0;
	private bool m_bAnimate = true;
	
	//if it plays particle emitters; new unity 4.1 has no emit bla bla so I need a separat array
	public ParticleEmitter m_particleStartPos;
	public ParticleEmitter m_particleEndPos;
	public ParticleSystem m_psStartPos;
	public ParticleSystem m_psEndPos;
	private bool m_bWaitforStart;
	private bool m_bWasEnabled;
	
	public AudioSource m_audioSource;
	private MiAudioSource m_miAudioSource;
	public AudioClip m_audioClipStart;
	
	public GameObject m_goCollFirst;
	public GameObject m_goCollSecond;
	public BoxCollider m_capCollFirst;
	public BoxCollider m_capCollSecond;
	#endregion
	
	#region FUNCTIONS	
	//main object is the larger cap¨, collisionobject is the smaller cap
	public override void Awake()
	{
		base.Awake();
		m_miAudioSource = MiAudioSource.miAudioSource(gameObject,m_audioSource);
		//start object setup
		m_bWasEnabled = enabled;
		// m_bWasEnabled, set just above, makes the first OnEnable skip the delayed start for an
		// object enabled at load. That object starts right here instead.
		if(enabled)
		{
			gameObject.layer = 15;
			m_goCollFirst.layer = (int)GameLayer.Damage;
			m_goCollSecond.layer = 15;
			m_miAudioSource.play();
		}
		else
		{
			gameObject.layer = (int)enumLayer.IgnoreAll;
			m_goCollFirst.layer = (int)enumLayer.IgnoreAll;
			m_goCollSecond.layer = (int)enumLayer.IgnoreAll;
			m_bAnimate = false;
		}
		
		if(m_capCollFirst == null || m_capCollSecond == null)
		{
			Debug.LogError("m_capColl not set");
		}
		// Jitter is (Random.value - 0.5) times this value, so doubling makes the spread plus or
		// minus the configured value. For example, 10 gives -10 to 10.
		m_fSubdivisionOffset *= 2;
		//adjust transforms
		//position; lerp between startpoint and endpoint
		m_transThis.position = Vector3.Lerp(m_transStart.position,m_transEnd.position,0.5f);
		//rotation; this line, only goes for the startobject, normally it follows the target, since it might change position
		m_transThis.LookAt(m_transEnd.position);
		//scale
		float fDistance = Vector3.Distance(m_transStart.position, m_transEnd.position);
		
		//adjusting the capsulecollider
		m_capCollFirst.size = new Vector3(m_capCollFirst.size.x,m_capCollFirst.size.y,fDistance);
		// The object looks at the end point, so local z is the start-to-end axis and both
		// colliders span the full distance.
		m_capCollSecond.size = new Vector3(m_capCollSecond.size.x,m_capCollSecond.size.y,fDistance);
		
		// Only the length is kept. This renderer's visibility gates the animation in Update.
		m_renderVis.transform.localScale = new Vector3(0f,0f,fDistance);
		m_renderVis.transform.localPosition = Vector3.zero;
		m_goCollFirst.transform.rotation = m_transThis.rotation;
		m_goCollSecond.transform.rotation = m_transThis.rotation;
		m_goCollFirst.transform.position = m_transThis.position;
		m_goCollSecond.transform.position = m_transThis.position;
		m_goCollFirst.isStatic = true;
		m_goCollSecond.isStatic = true;
		
		
		//Build the lightning objects either way, even if they are not animated, so you can use it as a wall
		//increment m_iMaxSubdivisions, so you get more bolt pieces, else the line might already end in the middle of the tower, and not once reaching the target
		m_iMaxSubdivisions += 2;
		// With the default 8, this gives 10 bolt pieces and 11 points. Each piece shares its end
		// point with the next one, hence the extra point.
		m_arrayTransBolts = new Transform[m_iMaxSubdivisions];
		m_arrayFinalPos = new Vector3[m_iMaxSubdivisions + 1];
		m_arrayStartPos = new Vector3[m_iMaxSubdivisions + 1];
		//now instantiate the bolt; startpoint, midpoint, endpoint
		for(int i=0;i<m_arrayTransBolts.Length;i++)
		{
			if(m_bStatic)
			{
				m_arrayTransBolts[i] =  (Transform)Instantiate(m_transXPlanesStatic, Vector3.zero, Quaternion.identity);
			}
			else
			{
				m_arrayTransBolts[i] =  (Transform)Instantiate(m_transXPlanes, Vector3.zero,Quaternion.identity);
			}
			
			if(!enabled)
			{
				// Pieces stay hidden until delayStart shows them.
				m_arrayTransBolts[i].renderer.enabled = false;
			}
		}
		
		addRandomPointsStart();
		createLightningStart();
		
		//if animated, take a random iterator, so when haveing a lot of lightning static at the same time, it does not animate ussing the same template and therefore runs in syncrinity
		m_iIterator = Random.Range(0,m_iAnimDelay + 1);
	}
	
	//does not get executed, if you set it by inspector, dependent on the reaction
	private void OnEnable()
	{
		//if enabled in inspector and track gets spawned, start the coroutine for delay starting
		if(!m_bWaitforStart)
		{
			// m_bWasEnabled is cleared below, so only that first OnEnable is skipped.
			// m_bWaitforStart keeps a second delay coroutine from starting while one is pending.
			if(!m_bWasEnabled)
			{
				StartCoroutine(delayStart());
				m_bWaitforStart = true;
			}
		}
		m_bWasEnabled = false;
	}
	
	private void OnDisable()
	{
		//deactivate the lightning completely, when the reaction to this object is not applied; this means, less ingame code and better performance; minimal performance loss when having spawnable's
		//stop the coroutine for multiple use, else it futher animates after reenabling and reenables scripts while disabled
		m_bAnimate = false;
		if(m_audioSource != null)
		{
			m_audioSource.Stop();		
		}
		
		gameObject.layer = (int)enumLayer.IgnoreAll;
		m_goCollFirst.layer = (int)enumLayer.IgnoreAll;
		m_goCollSecond.layer = (int)enumLayer.IgnoreAll;
		//redundancy
		if(enabled)
		{
			enabled = false;
		}
		for(int i=0;i<m_arrayTransBolts.Length;i++)
		{
			//for empty reactions on start
			if(m_arrayTransBolts[i] != null)
			{
				m_arrayTransBolts[i].renderer.enabled = false;
			}
		}
		StopAllCoroutines();
	}
	
	// Update is called once per frame
	void Update () 
	{
		//if animated or not and visible
		if(Time.timeScale > 0 && m_renderVis.isVisible && m_bAnimate)
		{
			//and check for delay, no fucking script execution every 3 minutes at full load on scene via 10/100 fps
			if(m_iIterator >= m_iAnimDelay)
			{
				//alternatively into FixedUpdate for framecount dependent animation
				addRandomPoints();
				//generate lightning
				createLightning();
				// Points are regenerated every m_iAnimDelay + 1 visible frames; for example, every
				// other frame with a delay of 1.
				m_iIterator = 0;
			}
			else
			{
				m_iIterator++;
			}
		}
	}
	
	private void addRandomPointsStart() 
	{
		//add starting point
		m_arrayFinalPos[0] = m_transStart.position;
		
		//for framedependent, no preprocessed array
		//add subdivision points
		for( int i=1; i<m_iMaxSubdivisions; i++ )
		{
			//set midpoint on x/z axis lerped between startpoint and endpoint
			Vector3 tempPos = Vector3.Lerp(m_transStart.position,m_transEnd.position,(float)i / m_iMaxSubdivisions);
			//generate offset depending on subdivisionoffset and maximum Subdivisions
			tempPos += new Vector3((Random.value-0.5f) * m_fSubdivisionOffset,0,(Random.value-0.5f) * m_fSubdivisionOffset);
			//no preprocessed array for static
			m_arrayStartPos[i] = tempPos;
			// Only inner points get jitter. m_arrayStartPos keeps this base for later frames,
			// while index 0 and the last point stay as the fixed ends.
			m_arrayFinalPos[i] = tempPos;
		}
		
		//add endpoint
		m_arrayFinalPos[m_iMaxSubdivisions] = m_transEnd.position;
	}
	
	/// <summary>
	/// Jitter is added to the stored base points, not to the last frame's points, so the bolt never
	/// drifts off its line.
	/// </summary>
	private void addRandomPoints() 
	{
		//add subdivision points
		for( int i=1; i<m_iMaxSubdivisions; i++ )
		{
			//generate offset depending on subdivisionoffset and maximum Subdivisions
			m_arrayFinalPos[i] = m_arrayStartPos[i] + new Vector3((Random.value-0.5f) * m_fSubdivisionOffset,0,(Random.value-0.5f) * m_fSubdivisionOffset);
		}
	}
	
	/// <summary>
	/// Index i + 1 stays in range because the point array is one longer than the bolt array.
	/// </summary>
	private void createLightning()
	{
		//creates all bolt pieces with the precalculated array and Xplanes
		for(int i=0;i<m_arrayTransBolts.Length;i++)
		{
			//just to make it more readable
			//shorter variable for the bolt
			Transform bolt = m_arrayTransBolts[i];
			//the pos of this bolt
			Vector3 absBoltPos = m_arrayFinalPos[i];
			//the target pos
			Vector3 targetPos = m_arrayFinalPos[i+1];
			//This is the midpoint that we use
			Vector3 midPos = (absBoltPos + targetPos) / 2;
			//make sure the height of the bolts is the same as the bolt gun, else it might hit the ball, which starts closer to the ground otherwise
			midPos.y = m_transThis.position.y;
			
			// Scale is not updated here, so pieces keep the lengths set in createLightningStart
			// while their points move.
			bolt.position = midPos;
			//Rotation
			bolt.rotation = Quaternion.LookRotation(absBoltPos - targetPos);
		}
	}
	
	private void createLightningStart()
	{
		//creates all bolt pieces with the precalculated array and Xplanes
		for(int i=0;i<m_arrayTransBolts.Length;i++)
		{
			//shorter variable for the bolt
			Transform bolt = m_arrayTransBolts[i];
			//This is the midpoint that we use
			bolt.position = (m_arrayFinalPos[i] + m_arrayFinalPos[i+1]) / 2;
			//Rotation
			bolt.rotation = Quaternion.LookRotation(m_arrayFinalPos[i] - m_arrayFinalPos[i+1]);
			//scaling; include thickness and size
			bolt.localScale = new Vector3(m_fThickness,m_fThickness,Vector3.Distance(m_arrayFinalPos[i],m_arrayFinalPos[i+1]) + m_fScaleOffset);
		}
	}
	
	IEnumerator delayStart()
	{
		m_miAudioSource.PlayOneShot(m_audioClipStart);
		// Only m_psStartPos is checked. Assign both particle systems, or leave them empty and
		// assign both emitters.
		if(m_psStartPos != null)
		{
			m_psStartPos.Play();
			m_psEndPos.Play();
		}
		else
		{
			m_particleStartPos.Emit();
			m_particleEndPos.Emit();
		}
		yield return new WaitForSeconds(m_fStartDelay);
		// Animation and the damage layers turn on only after the delay, so the start effects and
		// sound play before the bolt can hit.
		m_bAnimate = true;
		m_miAudioSource.play();
		addRandomPoints();
		createLightning();
		for(int i=0;i<m_arrayTransBolts.Length;i++)
		{
			m_arrayTransBolts[i].renderer.enabled = true;
		}
		m_bWaitforStart = false;
		gameObject.layer = 15;
		m_goCollFirst.layer = (int)GameLayer.Damage;
		m_goCollSecond.layer = 15;
	}
#endregion	
}
