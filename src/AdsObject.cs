/*
 * Carries one ad item's two store links and its index in the scroll view.
 */
using UnityEngine;

public class AdsObject : MonoBehaviour {
    public string iosURL;
    public string androidURL;
    public int tag;
}
