/*
 * Checks that values saved through PPSerialization survive a PlayerPrefs reload from a new
 * temporary data folder, and that reading an absent int key returns zero.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PrefsTests
{
    [Fact]
    public void SavedValueIsReadBackFromTheFileAndMissingIntKeyIsWrittenAsZero()
    {
        var dir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        PlayerPrefs.Reload();
        PPSerialization.Save("lastStage2", 7);
        PlayerPrefs.Reload();
        Assert.Equal(7, (int)PPSerialization.Load("lastStage2"));
        Assert.False(PlayerPrefs.HasKey("bestStage9"));
        Assert.Equal(0, PPSerialization.intLoad("bestStage9"));
        // Reloading from disk before the check shows that intLoad also stored the zero it
        // returned.
        PlayerPrefs.Reload();
        Assert.True(PlayerPrefs.HasKey("bestStage9"));
    }
}
