/*
 * Runs a once-a-day gift: three gift buttons, a random coin reward, and a 24 hour wait tracked
 * both in game and by a local notification. Start decides from the saved Gift flag and OpenLastDay
 * timestamp whether the gift shows now or a countdown starts. Claiming goes through TakeGift,
 * which locks further clicks, awards coins, schedules the next notification and restarts the
 * countdown; the countdown finishing reopens the gift and unlocks clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class NotificationTest : MonoBehaviour
{
    bool canClickGift;
    float sleepUntil;

    public GameObject gift;
    public GameObject[] buttonGetGifts;
    public GameObject[] particles;
    public GameObject[] showCoins;
    public Text[] textCollected;

    void OnEnable()
    {
        // Resets all three slots to the unclaimed look; each of the four arrays needs at least
        // three entries.
        for (int i = 0; i < 3; i++) {
            particles [i].SetActive(false);
            showCoins [i].SetActive(false);
            buttonGetGifts [i].SetActive (true);
        }
    }

    // Use this for initialization
    void Start()
    {
        canClickGift = true;

        if (PlayerPrefs.GetInt ("Gift") == 1 && gift != null) {
            gift.SetActive (true);
        }

        var firstTimeOpenApp = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
        var openLastDay = Convert.ToDateTime (PlayerPrefs.GetString ("OpenLastDay"));

        // Duration makes the gap positive, so a saved time later than now still counts as elapsed
        // time rather than a negative gap.
        var durationTime = firstTimeOpenApp.Subtract(openLastDay).Duration ();

        if(PlayerPrefs.GetInt ("Gift") == 0){

            // Seconds left of a 24 hour wait; opened 20 hours after the last claim, 72000 seconds
            // have passed and i is 14400.
            float i = 86400 - (float)durationTime.TotalSeconds;

            if (i <= 0f) {
                //show
                PlayerPrefs.SetInt ("Gift", 1);
                PlayerPrefs.Save ();
                gift.SetActive (true);
            } else {
                StartCoroutine (CaculatorTimerTakeGift (i));
            }
        }
    }

    public void TakeGift(int number){

        // Blocks repeat clicks until CaculatorTimerTakeGift finishes and sets the flag back.
        if (canClickGift) {

            canClickGift = false;
            StartCoroutine (TakeGiftWait (number));
        }
    }

    IEnumerator TakeGiftWait(int number){

        FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.buttonClick);
        particles [number].SetActive (true);

        yield return new WaitForSeconds (1f);

        particles [number].SetActive (false);

        for (int i = 0; i < 3; i++) {
            buttonGetGifts [i].SetActive (false);
        }

        FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.buyCashDone);

        PlayerPrefs.SetInt ("Gift", 0);

        LocalNotification.CancelNotification(1);
        sleepUntil = 0;

        // Cancelling id 1 first keeps a single pending gift notification, now due 86400 seconds
        // after the claim.
        LocalNotification.SendNotification(1, 86400, "You have a gift", "Click and take it now !", new Color32(0xff, 0x44, 0x44, 255), true, true, true, string.Empty, LocalNotification.NotificationExecuteMode.Inexact);


        sleepUntil = Time.time + 86400;

        var currentTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
        PlayerPrefs.SetString ("OpenLastDay", currentTime.ToString ());

        StartCoroutine(CaculatorTimerTakeGift(86400f));

        // The upper bound is exclusive for integers, so random is 0, 1 or 2, giving 50, 100 or 150
        // coins; with 500 saved coins and random 1 the total becomes 600.
        int random = UnityEngine.Random.Range (0, 3);

        int yourcoins = PlayerPrefs.GetInt ("YourCoins");

        if (random == 0) {
            textCollected [number].text = "50";
            PlayerPrefs.SetInt ("YourCoins", yourcoins + 50);
        } else if (random == 1) {
            textCollected [number].text = "100";
            PlayerPrefs.SetInt ("YourCoins", yourcoins + 100);
        } else if (random == 2) {
            textCollected [number].text = "150";
            PlayerPrefs.SetInt ("YourCoins", yourcoins + 150);
        }

        showCoins [number].SetActive (true);

        PlayerPrefs.Save ();

        yield return new WaitForSeconds (2f);

        gift.SetActive (false);
    }

    IEnumerator CaculatorTimerTakeGift(float time){
        while (time > 0) {
            // Realtime waits keep counting while the game's time scale is paused or slowed, one
            // second per loop step.
            yield return new WaitForSecondsRealtime (1f);
            time--;
        }

        // Restores the same state OnEnable sets, then marks the gift as available and saved.
        PlayerPrefs.SetInt ("Gift", 1);
        PlayerPrefs.Save ();

        canClickGift = true;

        for (int i = 0; i < 3; i++) {
            particles [i].SetActive (false);
            showCoins [i].SetActive (false);
            buttonGetGifts [i].SetActive (true);
        }

        gift.SetActive (true);
    }   
}
