/*
 * Start button handler that sends a first-time player to the GreenHand scene and everyone else to
 * Game, then asks UIData to show an ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public void StartBtn()
    {
        if (PlayerPrefs.GetInt("greenhand", 0) == 0)
        {
            PlayerPrefs.SetInt("greenhand", 1);
            LoadGreenHand();
        }
        else
        {
            LoadGame();
        }
       
        UIData._Instance.ShowAd();
    }
    private void LoadGame()
    {
        SceneManager.LoadScene("Game");
    }
    private void LoadGreenHand()
    {
        SceneManager.LoadScene("GreenHand");
    }
}
