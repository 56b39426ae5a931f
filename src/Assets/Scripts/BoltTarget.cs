using UnityEngine;

public class BoltTarget : GameMonoBehaviour
{
#region VARIABLES
	//######### PUBLIC ############
	//the render, that has to be changed
	public Renderer m_rendererToChange;
	
	//The material used after being hit 
	public Material m_matBurned;
	
	//the gameobject, that should be used after being hit
	public Transform m_transBurned;
	
	//the texture, that should be used after being hit
	public Texture m_texBurned;
	
	//the color, that should be used after being hit
	public Color m_colorBurned = new Color(0.3f,0.3f,0.3f);
	
	//the emitter for fire and smoke
	public ParticleEmitter m_particleEmitterFire;
	
	//the array, with the scripts, that should be stopped after being hit
	public MonoBehaviour[] m_scriptsToStop;
	
	//shows, if the script is supposed to react on player collision
	public bool m_bCollisionDamage;
	
	//the transform, which represents the normal gameobject without the destroyed one
	public Transform m_transFirst;
	
	//The Health of the GameObject
	public float m_fHealth = 40;
	
	//minimum damage
	public float m_fMinDamage = 40;
	//maximum damage
	public float m_fMaxDamage = 100;
	
	//######### PRIVATE ############
	//the start values, used for resetting
	private Material m_matStart;
	private Texture m_texStart;
	private Color m_colorStart;
	private float m_fStartHealth;
	private bool m_bDestroyed;
	
	//which setting gets changed when hit
	private enumSettings m_enumCurrentSetting = enumSettings.None;
	
	private enum enumSettings
	{
		Material,
		Texture,
		Color,
		Mesh,
		None
	};
	#endregion
	
	
	#region FUNCTIONS
	/// <summary>
	/// Picks one way to show damage, checked in this order: burned texture, burned material, else
	/// burned color. The mesh swap is used only when no renderer is set. With neither a renderer
	/// nor m_transBurned, the setting stays None, and a hit only starts the fire and stops scripts.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		//setting the current target setting
		if(m_rendererToChange != null)
		{
			//texture
			if(m_texBurned != null)
			{
				m_enumCurrentSetting = enumSettings.Texture;
				// Reading .material gives this renderer its own material instance, so the start
				// values stored here and the changes on hit affect only this object.
				m_texStart = m_rendererToChange.material.mainTexture;
			}
			//material
			else if(m_matBurned != null)
			{
				m_enumCurrentSetting = enumSettings.Material;
				m_matStart = m_rendererToChange.material;
			}
			//color
			else
			{
				m_enumCurrentSetting = enumSettings.Color;
				m_colorStart = m_rendererToChange.material.color;
			}
		}
		//mesh
		else if(m_transBurned != null)
		{
			m_enumCurrentSetting = enumSettings.Mesh;
		}	
		
		// Awake runs before OnEnable, so loadState in OnEnable restores this captured value.
		m_fStartHealth = m_fHealth;
		
		if(m_particleEmitterFire != null)
		{
			m_particleEmitterFire.emit = false;
		}
	}
	
	
	void OnEnable()
	{
		//the object gets reset to its origin
		loadState();
	}
	
	//function if hit by bolt; just destroy the shit
	public void hitByBolt(Vector3 _v3BoltStartPos)
	{
		//make sure it only gets destroyed, when not destroyed yet
		if(!m_bDestroyed)
		{
			setDestroyedState();
		}
	}
	
	//function to set destroyed state
	private void setDestroyedState()
	{
		m_bDestroyed = true;
		//set the desrtoyed object
		switch(m_enumCurrentSetting)
		{
		case enumSettings.Texture:
			m_rendererToChange.material.mainTexture = m_texBurned;
			break;
		case enumSettings.Material:
			m_rendererToChange.material = m_matBurned;
			break;
		case enumSettings.Color:
			m_rendererToChange.material.color = m_colorBurned;
			break;
		// Needs both m_transFirst and m_transBurned assigned.
		case enumSettings.Mesh:
			m_transBurned.gameObject.SetActive(true);
			m_transFirst.gameObject.SetActive(false);
			break;
		}
		//emit particles
		if(m_particleEmitterFire != null)
		{
			m_particleEmitterFire.emit = true;
		}
		//stop some scripts
		for(int i=0;i<m_scriptsToStop.Length;i++)
		{
			// Every entry must be assigned. Stopped scripts stay disabled after loadState.
			m_scriptsToStop[i].enabled = false;
		}
	}
	
	public void loadState()
	{
		m_fHealth = m_fStartHealth;
		m_bDestroyed = false;
		//set the desrtoyed object
		if(m_particleEmitterFire != null)
		{
			m_particleEmitterFire.emit = false;
			// Clearing removes fire left over from an earlier hit instead of only stopping new
			// emission.
			m_particleEmitterFire.ClearParticles();
		}
		
		switch(m_enumCurrentSetting)
		{
		case enumSettings.Texture:
			m_rendererToChange.material.mainTexture = m_texStart;
			break;
		case enumSettings.Material:
			m_rendererToChange.material = m_matStart;
			break;
		case enumSettings.Color:
			m_rendererToChange.material.color = m_colorStart;
			break;
		case enumSettings.Mesh:
			m_transBurned.gameObject.SetActive(false);
			m_transFirst.gameObject.SetActive(true);
			break;
		}
		//don't reset scripts
	}
	#endregion
}
