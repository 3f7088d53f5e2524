/*
 * Checks that a networked EvvavoAudio's client follows its server. xUnit builds the class anew for
 * each test, so each test gets fresh objects, spawned with volume 0.25 and speed 2. Server changes
 * are checked on the client after Step, which runs FixedUpdate on the server's object only.
 */
using Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3;
using UnityEngine;
using Xunit;

public class NetworkEvvavoAudioTests
{
    readonly EvvavoAudio _server = Create();
    readonly EvvavoAudio _client = Create();

    static EvvavoAudio Create()
    {
        var gameObject = new GameObject();
        gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<NetworkEvvavoAudio>();
        return gameObject.AddComponent<EvvavoAudio>();
    }

    public NetworkEvvavoAudioTests()
    {
        _server.Volume = 0.25f;
        _server.Speed = 2f;
        // Set before Spawn, so the client must hold 0.25 and 2 with no Step at all.
        _server.GetComponent<NetworkEvvavoAudio>().Spawn(_client.GetComponent<NetworkEvvavoAudio>());
    }

    void Step() => _server.gameObject.SendMessage("FixedUpdate");

    [Fact]
    public void SpawnSeedsTheVariablesFromTheServer()
    {
        Assert.Equal((EvvavoAudio.SetLoopedOptions.NotLooped, 0.25f, 2f), (_client.SetLoopedOption, _client.Volume, _client.Speed));
    }

    [Fact]
    public void SettingsReachTheClientWhenTheyMoveMoreThanAThousandth()
    {
        _server.SetLoopedOption = EvvavoAudio.SetLoopedOptions.Looped;
        _server.Volume = 0.5f;
        _server.Speed = 1.5f;
        Step();
        Assert.Equal((EvvavoAudio.SetLoopedOptions.Looped, 0.5f, 1.5f), (_client.SetLoopedOption, _client.Volume, _client.Speed));
        _server.Volume = 0.5009f;
        _server.Speed = 1.5009f;
        Step();
        // Each value moved by 0.0009, under the thousandth, so the client keeps 0.5 and 1.5.
        Assert.Equal((0.5f, 1.5f), (_client.Volume, _client.Speed));
    }

    [Fact]
    public void PlayPauseAndStopReachTheClient()
    {
        _server.StartCoroutine(_server.PlaySound());
        Step();
        Assert.True(_client.IsPlaying());
        _server.Pause();
        Step();
        // The client reports paused through its own flag, since its source shows a pause as not
        // playing.
        Assert.Equal((false, true), (_client.IsPlaying(), _client.IsPaused()));
        _server.StartCoroutine(_server.PlaySound());
        Step();
        _server.Stop();
        Step();
        Assert.Equal((false, false), (_client.IsPlaying(), _client.IsPaused()));
    }

    [Fact]
    public void MuteReachesTheClient()
    {
        _server.IsMuted = true;
        Step();
        Assert.True(_client.IsMuted);
    }

    [Fact]
    public void OnlyAJumpOfMoreThanHalfASecondReachesTheClient()
    {
        _server.Seek(12f);
        Step();
        _server.Seek(12.4f);
        Step();
        // The first jump, 0 to 12, passes; the second is only 0.4, so the client stays at 12.
        Assert.Equal(12.0, _client.CurrentTime);
    }

    [Fact]
    public void AfterDespawnTheServersChangesNoLongerReachTheClient()
    {
        _server.GetComponent<NetworkEvvavoAudio>().Despawn();
        _server.Volume = 0.5f;
        Step();
        // Still the 0.25 set before Spawn.
        Assert.Equal(0.25f, _client.Volume);
    }
}
