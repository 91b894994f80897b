// Stand-in for the Noodlecake NoodleNews SDK (NoodleNewsClient): cross-promotion creatives, "more games" and support responses.
// There is no campaign and no support response; the creative and "more games" screens show nothing.
using UnityEngine;

public class NoodleNewsClient
{
	public static void StartSession(string _store)
	{
		Debug.Log("[NoodleNews] Session started (" + _store + ")");
	}

	public static bool ShowPushCampaign()
	{
		return false;
	}

	public static void ShowCreative()
	{
	}

	public static void ShowMoreGames()
	{
	}

	public static string GetSupportIdentifier()
	{
		return "LOCAL";
	}

	public static int GetSupportResponseId()
	{
		return -1;
	}

	public static string GetSupportResponseContent(int _id)
	{
		return "";
	}

	public static void AcknowledgeSupportResponse(int _id)
	{
	}
}
