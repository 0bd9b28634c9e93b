/*
 * Checks two engine-facing scripts on one-object scenes: the camera shake moving the camera and
 * restoring it, and LevelPrefs reading back the level statuses saved as Base64 in prefs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EngineTests : GameTest
{
    [Fact]
    public void CameraShakeMovesTheCameraAndPutsItBackOnceOver()
    {
        SceneManager.AddScene(() => new GameObject("Main Camera", typeof(Camera), typeof(CameraShake)) { tag = "MainCamera" }.transform.position = new Vector3(1, 2, -10));
        Load(0);
        var shake = Camera.main.GetComponent<CameraShake>();
        Engine.Step();
        Assert.False(shake.enabled);

        shake.Shake();
        Engine.Step();
        Assert.NotEqual(new Vector3(1, 2, -10), shake.transform.position);
        Engine.Run(0.1f);
        Assert.Equal(new Vector3(1, 2, -10), shake.transform.position);
        Assert.False(shake.enabled);
    }

    [Fact]
    public void LevelPrefsRestoresTheLevelStatusThatTargetScriptSaved()
    {
        // Bytes past the third stay 0, not 255 as SaveStatuses leaves them; the checks take 0, 255
        // and a value between.
        var saved = new byte[500];
        saved[0] = 3;
        saved[1] = 0;
        saved[2] = 255;
        PlayerPrefs.SetString("LevelStatus", Convert.ToBase64String(saved));
        SceneManager.AddScene(() => new GameObject("LevelPrefs", typeof(LevelPrefs)));
        Load(0);
        Assert.Equal(3, LevelPrefs.LevelStatus[0]);
        Assert.Equal(0, LevelPrefs.LevelStatus[1]);
        Assert.Equal(255, LevelPrefs.LevelStatus[2]);
    }
}
