/*
 * Checks that starting a LevelComplete stores the current level under the key levelMaxP plus the
 * pack number (levelMaxP3 here), raises that value only upward, and sets stopLevel.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

public class LevelCompleteTests
{
    [Fact]
    public void ShowingTheLevelCompleteObjectKeepsTheHighestLevelOfThePackAndStopsTheLevel()
    {
        Escena.Nueva();
        UIManagerSelScript0.parte = 3;
        PlayerPrefs.SetInt("levelMaxP3", 4);
        ControladorJuego.nivelActual = 7;
        ControladorJuego.stopLevel = false;
        new GameObject("LevelComplete").AddComponent<LevelComplete>();
        Host.Frame();
        Assert.Equal(7, PlayerPrefs.GetInt("levelMaxP3"));
        Assert.True(ControladorJuego.stopLevel);

        // Completing a lower level (5 after 7) leaves the stored 7 in place and raises no error.
        ControladorJuego.nivelActual = 5;
        new GameObject("LevelComplete").AddComponent<LevelComplete>();
        Host.Frame();
        Assert.Equal(7, PlayerPrefs.GetInt("levelMaxP3"));
        Assert.Empty(Host.errors);
    }
}
