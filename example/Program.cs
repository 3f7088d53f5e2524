// Does the engine's part: a server, a client and a fixed update after each argument.
using System;
using Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3;
using UnityEngine;

var server = Create();
var client = Create();
var network = server.GetComponent<NetworkEvvavoAudio>();
// From here the client's component is the only client of the server's, and the loop prints the
// client's state.
network.Spawn(client.GetComponent<NetworkEvvavoAudio>());
foreach (var arg in args)
{
    // Text after the last '=', so "seek=3" gives "3"; a bare name such as "play" gives the name
    // itself, which its arm ignores.
    var value = arg.Split('=')[^1];
    // A name with no arm throws and ends the run.
    Action apply = arg.Split('=')[0] switch
    {
        "play" => () => server.StartCoroutine(server.PlaySound()),
        "pause" => server.Pause,
        "stop" => server.Stop,
        "seek" => () => server.Seek(float.Parse(value)),
        "volume" => () => server.Volume = float.Parse(value),
        "speed" => () => server.Speed = float.Parse(value),
        "loop" => () => server.SetLoopedOption = Enum.Parse<EvvavoAudio.SetLoopedOptions>(value),
        "mute" => () => server.IsMuted = bool.Parse(value),
        "despawn" => network.Despawn
    };
    apply();
    server.gameObject.SendMessage("FixedUpdate");
    Console.WriteLine($"{arg}: playing={client.IsPlaying()} paused={client.IsPaused()} muted={client.IsMuted} " +
        $"time={client.CurrentTime} volume={client.Volume} speed={client.Speed} loop={client.SetLoopedOption}");
}

static EvvavoAudio Create()
{
    var gameObject = new GameObject();
    // Added before EvvavoAudio, whose Awake looks it up as soon as it is added.
    gameObject.AddComponent<AudioSource>();
    gameObject.AddComponent<NetworkEvvavoAudio>();
    return gameObject.AddComponent<EvvavoAudio>();
}
