/*
 * Drives the flight progress gauge. Its fill starts empty and grows by each PassedObstacleEvent
 * amount. The panel starts 200 units above its anchor and drops to it when obstacles become ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlightGameScale : MonoBehaviour {
    public Image gameScale;
    public RectTransform rect;
    public Image targetPlanet;

    private void Awake () {
        gameScale.fillAmount = 0;
        InitPosition();
    }

    void Start()
    {
        // Uses the landing planet's sprite as the gauge's goal icon.
        targetPlanet.sprite=FlightController.Instance.landingPlanet.sprite;
    }

    private void OnEnable () {
        FlightController.PassedObstacleEvent += AddScale;
        RocketController.OnObsticalsReady+=SetPosition;
    }

    private void OnDisable () {
        FlightController.PassedObstacleEvent -= AddScale;
        RocketController.OnObsticalsReady-=SetPosition;
    }

    private void OnDestroy () {
        FlightController.PassedObstacleEvent -= AddScale;
        RocketController.OnObsticalsReady-=SetPosition;
    }

    private void SetPosition()
    {
        rect.anchoredPosition=Vector2.zero;
    }

    private void InitPosition () {
        rect.anchoredPosition = Vector2.up * 200;
    }

    private void AddScale (float amount) {
        // Unity clamps fillAmount to 0–1, so thirty steps of 1/30 end exactly full.
        gameScale.fillAmount += amount;
    }
}
