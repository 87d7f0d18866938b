// Stand-in for the in-app store (billing). No store is here: every purchase answers unpaid and changes nothing.
public static class Data {
	public static void RemoveAdsPurchased () {
		UnityEngine.Debug.Log ("Store: remove-ads purchase not paid");
	}
}
