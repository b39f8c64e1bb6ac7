// Stand-in for AutoFade: loads the scene at once, with no fade drawn.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class AutoFade
{
    public static void LoadLevel(string name, float fadeOutTime, float fadeInTime, Color color) { SceneManager.LoadScene(name); }
}
