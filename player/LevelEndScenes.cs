// The setups of the scenes after play (see Scenes.cs): LevelComplete (a won level's messages, medals, bonuses and score;
// A goes on to the next level, B to the end) and EndGameScore (the final score; a key goes to the credits or the title).
// A script that looks up its children or the scene's objects in Awake is added after them.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    static partial void RegisterLevelEnd()
    {
        SceneManager.Register("EndGameScore", BuildEndGameScore);
    }

    /// Camera (with the shake the scripts look up), sound manager with the scene's music and sounds, fader, text renderer.
    static void EndBasics(string music, params string[] sounds)
    {
        SceneBasics(music);
        GameObject.FindGameObjectWithTag("MainCamera").AddComponent<Shake>();
        GameObject sound = GameObject.FindGameObjectWithTag("SoundManager");
        foreach (string fx in sounds)
            Obj(fx, sound).AddComponent<AudioSource>();
        Obj("Charset").AddComponent<Charset>();
    }

    static void BuildEndGameScore()
    {
        EndBasics("MusicLevelScores", "SpeechHighScore", "ScoreUp");
        GameObject go = Obj("EndGameScoreLoader");
        go.AddComponent<EndGameScoreLoader>();
        go.AddComponent<OptionSingleButton>();
    }
}
