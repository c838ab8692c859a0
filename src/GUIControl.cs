/*
 * Holds the menu and in-game canvas references; its per-frame update is empty.
 */
using UnityEngine;

public class GUIControl : MonoBehaviour {

    public Canvas menu;
    public Canvas inGame;

    void Start()
    {
    }

    void Update () {

	}
}
