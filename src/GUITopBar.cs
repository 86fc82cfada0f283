using UnityEngine;

/// <summary>
/// The bar along the top of the game screen: the objective tabs, the notification and the coins.
/// When the mission's coin count changes the chest opens, the shown count runs to the new value
/// and coins drop into the chest (earned) or fly out of it (spent); then the chest closes.
/// </summary>
public class GUITopBar : MonoBehaviour
{
    public GUIObjectiveBar objectiveBar;
    public GUINotification notification;
    public GUIChest chest;
    public GUICoin[] coins;
    public tk2dTextMesh coinsText;

    private Mission _mission;
    private int _shownCoins;
    private int _nextCoin;
    private float _coinTimer;
    private float _coinTime = 0.1f;
    private float _countRate = 4f;

    void Start()
    {
        _mission = Mission.GetMission();
        _shownCoins = _mission.coinsAvailable;
        UpdateCoinsText();

        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        int target = _mission.coinsAvailable;
        if (target == _shownCoins)
        {
            chest.Close();
            return;
        }

        chest.Open();
        if ((GUIChestStates)chest.currentState != GUIChestStates.Open)
        {
            return;
        }

        // Close the gap by a share of it each frame, at least one coin.
        int difference = target - _shownCoins;
        int step = (int)System.Math.Ceiling(System.Math.Abs(difference) * Mathf.Min(1f, Time.deltaTime * _countRate));
        _shownCoins += difference > 0 ? step : -step;
        UpdateCoinsText();

        GUICoinDirection direction = difference > 0 ? GUICoinDirection.Down : GUICoinDirection.Up;
        bool lastCoin = _shownCoins == target;
        _coinTimer -= Time.deltaTime;
        if ((_coinTimer <= 0f || lastCoin) && coins.Length > 0)
        {
            coins[_nextCoin].Spawn(direction, lastCoin);
            _nextCoin = (_nextCoin + 1) % coins.Length;
            _coinTimer = _coinTime;
        }
    }

    public bool ShowNotification(string text)
    {
        if ((GUINotificationStates)notification.currentState != GUINotificationStates.Idle || notification.show)
        {
            return false;
        }

        notification.DisplayNotification(text);
        return true;
    }

    private void UpdateCoinsText()
    {
        coinsText.text = _shownCoins.ToString();
        coinsText.Commit();
    }
}
