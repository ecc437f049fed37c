// Stand-in of the maker's ad SDK wrappers: the interstitial only says it was asked for; the rewarded video
// ends at once and grants its reward (rewardType 1 revives the player), then goes.
using UnityEngine;

public class GBNHZshow
{
    static GBNHZshow _instance;
    public static GBNHZshow Instance => _instance ?? (_instance = new GBNHZshow());
    public void ShowNow() => Debug.Log("ad: interstitial");
}

public class GBNHZshowReward : MonoBehaviour
{
    public int rewardType;

    void Start()
    {
        Debug.Log("ad: rewarded video " + rewardType);
        if (rewardType == 1) GameController.Instance.RecurrectPlayer();
        Destroy(gameObject);
    }
}
