/*
 * A worker's details: name, job, costs, skill (efficiency) and loyalty (honesty). Skill and
 * loyalty are raw points from 0 to MaxRawValue, shown with one decimal; the Get…Value methods give
 * them as a 0–1 share for the bead bars. A worker with no name set gets one at random from its
 * chapter's names file, one name a line.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActorData : MonoBehaviour
{
	/// <summary>
	/// Top of the raw skill and loyalty scale, so 7.5 fills three quarters of a bar.
	/// </summary>
	public const float MaxRawValue = 10f;

	public string actorName;
	public string actorDescription;
	public ActorType actorType;
	public ActorSize actorSize;
	public Chapter chapter;

	public float efficiency = 5f;
	public float honesty = 5f;

	public int hireCost;
	public int wage;

	/// <summary>
	/// Keeps a name that is already set; otherwise picks one from the chapter's names file and
	/// leaves the name empty if that file is missing or holds no names.
	/// </summary>
	public void Initialise()
	{
		if (actorName != null && actorName != string.Empty)
		{
			return;
		}

		TextAsset namesFile = Resources.Load(Mission.NamesFileForChapter(chapter)) as TextAsset;
		if (namesFile == null)
		{
			Debug.LogWarning("No names file found for " + chapter.ToString());
			return;
		}

		List<string> names = new List<string>();
		string[] lines = namesFile.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].Trim();
			if (line != string.Empty)
			{
				names.Add(line);
			}
		}

		if (names.Count > 0)
		{
			actorName = names[Random.Range(0, names.Count)];
		}
	}

	public float GetRawEfficiencyValue()
	{
		return efficiency;
	}

	public float GetRawHonestyValue()
	{
		return honesty;
	}

	public float GetEfficiencyValue()
	{
		return Mathf.Clamp(efficiency / MaxRawValue, 0f, 1f);
	}

	public float GetHonestyValue()
	{
		return Mathf.Clamp(honesty / MaxRawValue, 0f, 1f);
	}

	public static string GetActorTypeString(ActorType type)
	{
		switch (type)
		{
		case ActorType.Labourer:
			return "Labourer";
		case ActorType.Guard:
			return "Guard";
		case ActorType.Master:
			return "Mint Master";
		case ActorType.Warden:
			return "Warden";
		case ActorType.Engraver:
			return "Engraver";
		case ActorType.Melter:
			return "Melter";
		case ActorType.Beater:
			return "Beater";
		case ActorType.Blanker:
			return "Blanker";
		case ActorType.Coiner:
			return "Coiner";
		case ActorType.DeputyMaster:
			return "Deputy Master";
		default:
			return "Unemployed";
		}
	}
}
