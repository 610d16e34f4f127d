/*
 * Arrow that steps the campaign level selection: Back calls CampaignManager.Last and Next calls
 * CampaignManager.Next on click.
 */
using UnityEngine;

public class CampaignCycleMap : MonoBehaviour
{	
	public enum CycleMapEnum{Back, Next};
	public CampaignCycleMap.CycleMapEnum type;
	public CampaignManager cpnmanager;

	protected void OnMouseDown()
	{
		switch(type)
		{
			case CycleMapEnum.Back:
				cpnmanager.Last();
				break;
			
			case CycleMapEnum.Next:
				cpnmanager.Next();
				break;
		}
	}
}
