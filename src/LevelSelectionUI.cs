/*
 * Level select screen. It reads the highest unlocked level from GameController and sets each
 * level's lock overlay and button state from it. On a valid click it records the choice and loads
 * the gameplay scene "CCC" asynchronously behind a loading panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionUI : MonoBehaviour
{
    private int unLockedLevels;

    public GameObject[] allLevels;

    public GameObject LoadingPanle;

    public Slider LoadingBar;

    private void Awake()
    {
        // Preselects the highest unlocked level, so calling Play without a level click starts
        // there.
        this.unLockedLevels = Singleton<GameController>.Instance.getUnlockedLevels();
        Singleton<GameController>.Instance.SelectedLevel = this.unLockedLevels;
        base.StartCoroutine(this.setInitialReferences());
    }

    private void Start()
    {
    }

    public void BackClicked()
    {
        base.StartCoroutine(this.clickThenLoadScene(2));
    }

    public void LevelClicked(int levelNumber)
    {
        // Locked levels are ignored; level numbers start at 0, matching the allLevels indices and
        // the unlocked count.
        if (levelNumber > this.unLockedLevels)
        {
            return;
        }
        Singleton<GameController>.Instance.SelectedLevel = levelNumber;
        this.Play();
    }

    private IEnumerator LoadingLevel()
    {
        AsyncOperation loadAsync = SceneManager.LoadSceneAsync("CCC");
        while (!loadAsync.isDone)
        {
            this.LoadingBar.value = loadAsync.progress;
            yield return null;
        }
        yield return null;
    }

    public void Play()
    {
        if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.PlayButtonClick();
        }
        this.LoadingPanle.SetActive(true);
        base.StartCoroutine(this.LoadingLevel());
    }

    private IEnumerator setInitialReferences()
    {
        int i = 0;
        while (i < this.allLevels.Length)
        {
            // Levels 0 to unLockedLevels are playable. For example, with 2 unlocked, entries 0, 1
            // and 2 hide their lock object and enable their parent's Button, while the rest show
            // it and are disabled.
            if (i <= this.unLockedLevels)
            {
                this.allLevels[i].SetActive(false);
                this.allLevels[i].transform.parent.GetComponent<Button>().interactable = true;
            }
            else
            {
                this.allLevels[i].SetActive(true);
                this.allLevels[i].transform.parent.GetComponent<Button>().interactable = false;
            }
            i++;
        }
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// The 0.1 s delay lets the click sound start before the scene changes. Scene number 1 goes to
    /// LevelSelection and 2 goes to MissionSelection.
    /// </summary>
    private IEnumerator clickThenLoadScene(int sceneNumber)
    {
        if (SoundManager.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.PlayButtonClick();
        }
        yield return new WaitForSeconds(0.1f);
        if (sceneNumber == 1)
        {
            SceneManager.LoadScene("LevelSelection");
        }
        else if (sceneNumber == 2)
        {
            SceneManager.LoadScene("MissionSelection");
        }
        yield break;
    }
}
