/*
 * Keeps an EvvavoAudio component on the same object in step across a Netcode session, with the
 * server as the only writer. On spawn the server copies the component's looped option, volume and
 * speed into network variables. Clients copy those values into their own component and subscribe
 * to later changes. Each fixed step the server compares the component with the last state it sent.
 * Setting changes go out through the variables, while play, pause, stop, mute and seek changes go
 * out as client RPCs.
 */
using Unity.Netcode;
using UnityEngine;

namespace Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3
{
    public class NetworkEvvavoAudio : NetworkBehaviour
    {
       
        public NetworkVariable<EvvavoAudio.SetLoopedOptions> SetLoopedOption =
            new NetworkVariable<EvvavoAudio.SetLoopedOptions>(EvvavoAudio.SetLoopedOptions.Looped, NetworkVariableReadPermission.Everyone,
                NetworkVariableWritePermission.Server);

        public NetworkVariable<float> Volume = new NetworkVariable<float>(0f, NetworkVariableReadPermission.Everyone,
            NetworkVariableWritePermission.Server);

        public NetworkVariable<float> Speed = new NetworkVariable<float>(0f, NetworkVariableReadPermission.Everyone,
            NetworkVariableWritePermission.Server);
        
        /// <summary>
        /// Looked up once at spawn and used by every callback and RPC below.
        /// </summary>
        EvvavoAudio _targetBehaviour;
        /// <summary>
        /// The last playing, muted and time state the server saw. FixedUpdate uses these to send
        /// only transitions, not every frame.
        /// </summary>
        bool _isPlaying;
        bool _isMuted;
        double _time;

        public override void OnNetworkSpawn()
        {
            _targetBehaviour = GetComponent<EvvavoAudio>();

            if (IsServer)
            {
                SetLoopedOption.Value = _targetBehaviour.SetLoopedOption;
                Volume.Value = _targetBehaviour.Volume;
                Speed.Value = _targetBehaviour.Speed;
            }
            else
            {
                _targetBehaviour.SetLoopedOption = SetLoopedOption.Value;
                _targetBehaviour.Volume = Volume.Value;
                _targetBehaviour.Speed = Speed.Value;
                // Subscribing after the initial copy means the client starts from the current
                // values and then follows every later change.
                SetLoopedOption.OnValueChanged += OnSetLoopedOptionChanged;
                Volume.OnValueChanged += OnVolumeChanged;
                Speed.OnValueChanged += OnSpeedChanged;
            }
        }

        private void OnSetLoopedOptionChanged(EvvavoAudio.SetLoopedOptions oldValue, EvvavoAudio.SetLoopedOptions newValue)
        {
            _targetBehaviour.SetLoopedOption = newValue;
        }

        private void OnVolumeChanged(float oldValue, float newValue)
        {
            _targetBehaviour.Volume = newValue;
        }

        private void OnSpeedChanged(float oldValue, float newValue)
        {
            _targetBehaviour.Speed = newValue;
        }

        private void FixedUpdate()
        {
            if (!IsServer)
            {
                return;
            }
            
            if (SetLoopedOption.Value != _targetBehaviour.SetLoopedOption)
            {
                SetLoopedOption.Value = _targetBehaviour.SetLoopedOption;
            }

            // The 0.001 tolerance keeps tiny float differences from being resent, so 0.5 against
            // 0.5004 sends nothing.
            if (Mathf.Abs(Volume.Value - _targetBehaviour.Volume) > 0.001f)
            {
                Volume.Value = _targetBehaviour.Volume; 
            }

            if (Mathf.Abs(Speed.Value - _targetBehaviour.Speed) > 0.001f)
            {
                Speed.Value = _targetBehaviour.Speed;
            }

            // This fires only when IsPlaying flips. When it becomes false, IsPaused decides
            // whether clients pause or stop.
            if (_isPlaying != _targetBehaviour.IsPlaying())
            {
                _isPlaying = _targetBehaviour.IsPlaying();

                if (_isPlaying)
                {
                    PlayClientRpc();
                }
                else if (_targetBehaviour.IsPaused())
                {
                    PauseClientRpc();
                }
                else
                {
                    StopClientRpc();
                }
            }

            if (_isMuted != _targetBehaviour.IsMuted)
            {
                _isMuted = _targetBehaviour.IsMuted;
                SetMutedClientRpc(_isMuted);
            }

            // _time holds the previous step's CurrentTime, so a jump over 0.5 seconds in either
            // direction counts as a seek. For example, 10.0 to 30.0 sends a seek to 30, while the
            // small advance of ordinary playback does not.
            if (Mathf.Abs((float)(_time - _targetBehaviour.CurrentTime)) > 0.5f)
            {
                SeekClientRpc((float)_targetBehaviour.CurrentTime);
            }
            // This is updated every step, not only after a seek, so each comparison covers a
            // single step.
            _time = _targetBehaviour.CurrentTime;
        }

        [ClientRpc]
        void PlayClientRpc()
        {
            // PlaySound is a coroutine, so it has to be started on this behaviour.
            StartCoroutine(_targetBehaviour.PlaySound());
        }
        
        [ClientRpc]
        void PauseClientRpc()
        {
            _targetBehaviour.Pause();
        }
        
        [ClientRpc]
        void StopClientRpc()
        {
            _targetBehaviour.Stop();
        }
        
        [ClientRpc]
        void SeekClientRpc(float time)
        {
            _targetBehaviour.Seek(time);
        }
        
        [ClientRpc]
        void SetMutedClientRpc(bool value)
        {
            _targetBehaviour.IsMuted = value;
        }

        public override void OnNetworkDespawn()
        {
            // The server never subscribed to the change events, so it has nothing to remove.
            if (IsServer)
            {
                return;
            }
            
            SetLoopedOption.OnValueChanged -= OnSetLoopedOptionChanged;
            Volume.OnValueChanged -= OnVolumeChanged;
            Speed.OnValueChanged -= OnSpeedChanged;
        }
    }
}
