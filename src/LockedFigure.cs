using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Фигура — заблокирована
/// </summary>
public class LockedFigure : MonoBehaviour
{
    public FigureItem.EditorFigure figure;//задаём тип фигуры
    /// <summary>
    /// при активации 
    /// </summary>
    void Start()
    {
        //если фигура уже открыта
        if (PlayerPrefs.HasKey("OpenedFigure_" + (int)figure))
            gameObject.SetActive(false);
    }
    /// <summary>
    /// открыть фигуру за просмотр рекламы
    /// </summary>
    public void OpenFigureWithAds()
    {
        // Open runs when UnityAdsManager raises onCompleteAd; the subscription is made before the
        // ad is shown.
        UnityAdsManager.onCompleteAd += Open; //подписка на завершение рекламы
        UnityAdsManager.Instance.ShowRewardedAd();//вызываем рекламу
    }
    void Open()//открыть
    {
        // Start checks only HasKey, so any stored value unlocks the figure. The key uses the
        // enum's integer, so reordering the enum changes which figure is unlocked.
        PlayerPrefs.SetInt("OpenedFigure_" + (int)figure, 1);//разблокируем предмет дл игрока
        //Аналитика
        string eventName = "CustomLocation: Open by ads";
        // Time.time is seconds since the app started.
        Dictionary<string, object> eventProperty = new Dictionary<string, object>
        {

            { "Item", figure.ToString() },
            { "Session time purchase", Time.time }
        };
        Analytics.CustomEvent(eventName, eventProperty);
        gameObject.SetActive(false);

    }
}
