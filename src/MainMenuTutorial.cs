/*
 * Walks a new player through the main menu one highlighted button at a time, but only while the
 * equipped weapon is "NON"; otherwise the tutorial panel and all buttons are hidden. ShowNextStep
 * advances the step index, and ShowTutorial shows only that step's button.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainMenuTutorial : MonoBehaviour
{
    public GameObject TutorialPanel;

    public GameObject[] AllButtons;

    private int index;

    private void Start()
    {
        if (!WeaponsStoreController.Instacne.GetEquipedWeapon().Equals("NON"))
        {
            this.TutorialPanel.SetActive(false);
            this.DisableAll();
            return;
        }
        this.TutorialPanel.SetActive(true);
        base.StartCoroutine(this.ShowTutorial());
    }

    private void DisableAll()
    {
        for (int i = 0; i < this.AllButtons.Length; i++)
        {
            this.AllButtons[i].SetActive(false);
        }
    }

    public void ShowNextStep()
    {
        this.index++;
        base.StartCoroutine(this.ShowTutorial());
    }

    public IEnumerator ShowTutorial()
    {
        this.DisableAll();
        yield return new WaitForSeconds(0.2f);
        // The index is clamped in place, so extra steps keep showing the last button, e.g. index 5
        // with 3 buttons becomes 2.
        this.index = Mathf.Clamp(this.index, 0, this.AllButtons.Length - 1);
        this.AllButtons[this.index].SetActive(true);
        yield break;
    }
}
