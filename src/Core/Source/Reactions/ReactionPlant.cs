/*
 * Calls StartGrow or StartDie on the assigned PlantGrow, as m_enumDo selects, when fired.
 */
using UnityEngine;

public class ReactionPlant : Reaction
{
	public enum enumDo
	{
		Start,
		Stop,
	}

	public PlantGrow m_plantGrow;
	public enumDo m_enumDo;
	
	public override void  Awake()
	{
	}

	public override void  react()
	{
		switch(m_enumDo)
		{
		case enumDo.Start:
			m_plantGrow.StartGrow(); 
			break;
		case enumDo.Stop: 
			m_plantGrow.StartDie();
			break;
		}
	}

}
