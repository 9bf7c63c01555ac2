/*
 * Singleton that plays a sound and shows an effect object for a set time on pickups, repairs,
 * crashes and skills. The skill also moves this object to x = 0 and back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlayerEffect : MonoBehaviour
{
    public static PlayerEffect Instance;
    public GameObject repair;
    public GameObject money;
    public GameObject crash;
    public GameObject oil;
    public GameObject skill;
    public AudioSource asource;
    public AudioClip repairClip;
    public AudioClip skillClip;
    public AudioClip moneyClip;
    public AudioClip goldClip;
    public AudioClip crashClip;
    public AudioClip oilClip;
    private void Awake()
    {
        Instance = this;
    }
    public void ShowGetMoney(int i)
    {
        // A value of exactly 100 plays moneyClip; any other value plays goldClip.
        if (i == 100)
        {
            asource.PlayOneShot(moneyClip);
        }
        else
        {
            asource.PlayOneShot(goldClip);
        }
        StartCoroutine(ShowEffect(money, 0.667f));
    }
    public void ShowRepair()
    {
        asource.PlayOneShot(repairClip);
        StartCoroutine(ShowEffect(repair, 0.758f));
    }
    public void ShowOil()
    {

        asource.PlayOneShot(oilClip);
        StartCoroutine(ShowEffect(oil, 0.666f));
    }
    public void ShowCrash()
    {
        asource.PlayOneShot(crashClip);
        StartCoroutine(ShowEffect(crash, 0.166f));
    }
    public void ShowSkill(int time)
    {
        asource.PlayOneShot(skillClip);
        StartCoroutine(ShowEffect(skill, time));

        var sequence = DOTween.Sequence();
        // Captured before the tween starts, so the return goes back to the starting x.
        var oriX = transform.position.x;
        var target = transform.DOMoveX(0,0.5f).SetEase(Ease.Linear);
        sequence.Append(target);
        if (time > 3)
        {
            // A time of 5 gives a 0.5 s move, a 2 s hold and a 1 s return; at 3 or less, the
            // return follows at once.
            sequence.AppendInterval(time - 3);
        }
        var back = transform.DOMoveX(oriX, 1);
        sequence.Append(back);


    }
    IEnumerator ShowEffect(GameObject obj, float time)
    {


        obj.SetActive(true);
        // Uses a realtime wait, so the effect still times out while timeScale is zero.
        yield return new WaitForSecondsRealtime(time);
        obj.SetActive(false);

    }

}
