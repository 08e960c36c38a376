/*
 * Keeps a coin total read from PlayerPrefs, adding one per collected coin and removing one per
 * planet hit, never below zero. Each change plays a matching animation, shows the total in the
 * attached Text and saves it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL;

public class CoinCounter : MonoBehaviour {
    Text coinsText;
    int CoinsCount;

    Animation anim;

    void Awake()
    {
        coinsText = GetComponent<Text>();
        anim = GetComponent<Animation>();
        LoadCoinsAmount();
    }

    void OnEnable()
    {
        RocketController.PlanetHitEvent += SubtractCoin;
        RocketController.CollectCoinEvent += AddCoin;
    }

    void OnDisable()
    {
        RocketController.PlanetHitEvent -= SubtractCoin;
        RocketController.CollectCoinEvent -= AddCoin;
    }

    void OnDestroy()
    {
        RocketController.PlanetHitEvent -= SubtractCoin;
        RocketController.CollectCoinEvent -= AddCoin;
    }

    void LoadCoinsAmount()
    {
        // Starts at 0 when no total was ever saved.
        CoinsCount = PlayerPrefs.GetInt("CoinsCount" , 0 );
        try
        {
            coinsText.text = CoinsCount.ToString();
        }
        catch
        {}
    }

    void AddCoin( GameObject ob )
    {
        CoinsCount++;
        AddCoinAnim();
        ChangeCoinCount();
    }

    void SubtractCoin()
    {
        CoinsCount--;
        CoinsCount = Mathf.Clamp(CoinsCount , 0 , int.MaxValue);
        SubtractCoinAnim();
        ChangeCoinCount();
    }

    void ChangeCoinCount()
    {
        // The saved value is parsed back from this text, so the stored count always equals the
        // displayed one.
        coinsText.text = Mathf.Clamp( CoinsCount , 0 , int.MaxValue).ToString();
        PlayerPrefs.SetInt("CoinsCount", int.Parse(coinsText.text));
        PlayerPrefs.Save();
    }

    void AddCoinAnim()
    {
        anim.Play("CoinCount+");
    }

    void SubtractCoinAnim()
    {
        // Runs before ChangeCoinCount updates the text, so it tests the old value: going from 1 to
        // 0 still animates, while staying at 0 does not.
        if(int.Parse(coinsText.text) > 0)
        anim.Play("CoinCount-");
    }
}
