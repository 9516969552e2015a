/*
 * Stamps the loading message with the current local time whenever it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Loading : MonoBehaviour
{
    [SerializeField]
    Text text;

    void OnEnable()
    {
        text.text = "Loading Solar System\n" + DateTime.Now;
    }
}
