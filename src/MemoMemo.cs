/*
 * Holds one free-text memo string on a GameObject, editable in the Inspector.
 */
using UnityEngine;

    public class MemoMemo : MonoBehaviour
    {
        public string textAreaMemo;
    }
