// Stand-in for the company's cheat panel, which cannot be had here: its two buttons raise the
// events that the game listens to.
using System;
using UnityEngine;

public class LANRIDORCheatGUI : MonoBehaviour
{
    public static event Action OnClearPrefs;
    public static event Action<int> OnAddMoney;

    public void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
        if (OnClearPrefs != null) OnClearPrefs();
    }

    public void AddMoney(int amount)
    {
        if (OnAddMoney != null) OnAddMoney(amount);
    }
}
