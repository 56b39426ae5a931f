/*
 * On each react starts, stops or toggles the linked static wind's fade according to m_enumDo,
 * which defaults to toggling. Awake logs an error when the wind link is missing, naming the
 * object.
 */
using UnityEngine;

public class ReactionStaticWind : Reaction{

	public WindStatic m_staticWind;
	public enumDo m_enumDo = enumDo.Switch;

	public enum enumDo
	{
		Start,
		Stop,
		Switch
	}

	public override void Awake()
	{
		base.Awake();

		if(m_staticWind==null)
		{
			Debug.LogError(gameObject.name + " m_staticWind not set");
		}

	}

	public override void react()
	{
		switch(m_enumDo)
		{
			case enumDo.Start:
				m_staticWind.startFadeIn();
				break;
			case enumDo.Stop:
				m_staticWind.startFadeOut();
				break;
			case enumDo.Switch:
				m_staticWind.switchFade();
				break;
						
		}
	}
    

}
