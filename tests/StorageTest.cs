/*
 * Points persistentDataPath at a fresh temp folder for each test, then restores it and deletes the
 * folder afterwards, so stored keys start empty and land only there.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StorageTest : IDisposable
{
    private readonly string _saved = Application.persistentDataPath;
    private readonly string _folder = Directory.CreateTempSubdirectory("storage").FullName;

    public StorageTest()
    {
        Application.persistentDataPath = _folder;
    }

    public void Dispose()
    {
        Application.persistentDataPath = _saved;
        Directory.Delete(_folder, true);
    }

    [Fact]
    public void StoredValueComesBackAndTheKeyThenExists()
    {
        Assert.False(AndroidSecondaryStorage.Exists("high_score"));
        AndroidSecondaryStorage.SetKey("high score", "42 points");
        // A key set with a space is then found under its underscored name.
        Assert.True(AndroidSecondaryStorage.Exists("high_score"));
        Assert.Equal("42 points", AndroidSecondaryStorage.GetKey("high score", "none"));
    }

    [Fact]
    public void KeyNameOutsideLettersDigitsUnderscoreAndHyphenIsRefused()
    {
        Assert.Throws<FormatException>(() => AndroidSecondaryStorage.SetKey("../score", "1"));
        // The refused key writes nothing to the folder.
        Assert.Empty(Directory.GetFileSystemEntries(_folder));
    }

    [Fact]
    public void UndecodableContentGivesTheDefault()
    {
        // A file named after the key, holding text that isn't base64, reads back as the default.
        File.WriteAllText(Path.Combine(_folder, "score"), "not base64!");
        Assert.Equal("none", AndroidSecondaryStorage.GetKey("score", "none"));
    }
}
