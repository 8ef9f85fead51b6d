/*
 * A Unity test component lets a person drive a HeroesClient through UI buttons and keys, and logs
 * each session event and reply. OpenConnection has to run first: it sets up the shared context,
 * builds the client, attaches the logging handlers and a global ping subscription, and then opens
 * the connection. Update calls ProcessEvents on the client every frame while one exists. When the
 * app regains focus, the component starts a five-second timer and sends a ping. The timer and the
 * ping callback share the _timer field, and each stops and clears it. CloseConnection and
 * OnDestroy detach the same handlers and close and dispose the client.
 */
namespace Minonix.Client.Test
{
    using System;
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.Network;
    using Minonix.Client.Core.Services;
    using Minonix.Client.Common;
    using Minonix.Network;
    using Minonix.Network.Models;
    using Minonix.Network.Requests;
    using Minonix.Network.Responses;
    using Heroes.Client.Network;
    using Heroes.Client.Network.Dispatcher;
    using Heroes.Client.Network.Events;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Timers;

    public class NetworkTest : MonoBehaviour
    {
        /// <summary>
        /// In milliseconds, the unit System.Timers.Timer uses, so 5000 gives the ping reply five
        /// seconds after focus returns.
        /// </summary>
        private const double CheckConnectionTimeout = 5000;
        private const string Host = "203.0.113.10";
        private const int Port = 9596;
        private const string LoginId = "<LOGIN_ID>";
        private const string Token = "<TOKEN>";
        [SerializeField]
        private Toggle _runInBackgroundToggle;
        [SerializeField]
        private Text _counterText;
        /// <summary>
        /// Stays null until OpenConnection runs, and several methods check for that null.
        /// </summary>
        private HeroesClient _client;
        private TimeAdapter _timeAdapter;
        private string _deviceId;
        /// <summary>
        /// Holds seconds summed from Time.deltaTime and is shown truncated, so 3.7 displays as "3".
        /// </summary>
        private float _counter = 0;
        /// <summary>
        /// Shared by the focus timer's Elapsed handler and the ping callback. Whichever checks
        /// first disposes it and sets it to null, and the other then skips.
        /// </summary>
        private Timer _timer;

        // ReSharper disable once UnusedMember.Local
        private void Start()
        {            
            // Starts the toggle at the current setting. SetRunInBackground writes the toggle's
            // changes back.
            _runInBackgroundToggle.isOn = Application.runInBackground;
            // Creates a fresh random device id on each start, which Authenticate sends with the
            // login.
            _deviceId = Guid.NewGuid().ToString();
            // Expects a TimeAdapter on the same GameObject. OpenConnection passes it into the
            // shared context.
            _timeAdapter = GetComponent<TimeAdapter>();
        }

        // ReSharper disable once UnusedMember.Local
        private void OnDestroy()
        {
            // Nothing to tear down if OpenConnection never ran.
            if (_client != null)
            {
                _client.Close();
                _client.Dispose();
                _client.SessionOpened -= SessionOpenedHandler;
                _client.SessionClosed -= SessionClosedHandler;
                _client.SessionError -= SessionErrorHandler;
                _client.MessageSent -= MessageSentHandler;
                _client.MessageReceived -= MessageReceivedHandler;
                _client.MissedHandler -= MissedHandler;
            }
        }

        // ReSharper disable once UnusedMember.Local
        private void Update()
        {
            if (_client != null)
            {
                // Gives the client one chance per frame to process its pending events.
                _client.ProcessEvents();
            }

            _counter += Time.deltaTime;
            _counterText.text = ((int)_counter).ToString();

            // Lets NetworkLoading be shown with S and hidden with H while testing. Only one of the
            // two runs per frame.
            if (Input.GetKeyDown(KeyCode.S))
            {
                NetworkLoading.Show();
            }
            else if (Input.GetKeyDown(KeyCode.H))
            {
                NetworkLoading.Hide();
            }
        }

        public void OnApplicationPause(bool pause)
        {
            Debug.Log(String.Format("OnApplicationPause: {0}", pause));
        }

        public void OnApplicationFocus(bool focus)
        {
            Debug.Log(String.Format("OnApplicationFocus: {0}", focus));

            // Acts only on regaining focus, and only once a client exists.
            if (!focus)
            {  
                return;
            }

            if (_client == null)
            {
                return;
            }

            // Each regained focus makes a new timer and overwrites the field.
            _timer = new System.Timers.Timer(CheckConnectionTimeout);
            _timer.Start();
            // On timeout the handler only logs and tears the timer down. Seeing "Time elapsed"
            // therefore means no ping reply arrived within five seconds.
            _timer.Elapsed += (object sender, ElapsedEventArgs args) => 
            {
                Debug.Log("Time elapsed");

                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;
                }
                
                return;
            };
            
            Debug.Log("Session is opened: " + _client.IsConnected);

            // A ping reply cancels the pending timer, so the timeout log does not appear once the
            // server answers.
            _client.Send<UserPingResponse>(new UserPingRequest(), (sender, message, code) =>
            {
                Debug.Log("UserPingResponse");

                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;    
                }
            });
        }

        public void OpenConnection()
        {
            Debug.Log("Open connection");
            // Turns on encryption with the given key and compression, and reads with an 8192-byte
            // receive buffer.
            var clientConfig = new ClientConfig 
            {
                Key = "<ENCRYPTION_KEY>",
                Encryption = true,
                ReceiveBufferSize = 8192,
                Compression = true
            };
            
            var unityLogger = new UnityLogger();            
            // The context is set up before the client is constructed.
            ContextManager.Default.InstantiateContext(new JsonSerializer(unityLogger), unityLogger, _timeAdapter);
            
            _client = new HeroesClient(Host, Port, clientConfig);
            _client.SessionOpened += SessionOpenedHandler;
            _client.SessionClosed += SessionClosedHandler;
            _client.SessionError += SessionErrorHandler;
            _client.MessageSent += MessageSentHandler;
            _client.MessageReceived += MessageReceivedHandler;
            _client.MissedHandler += MissedHandler;
            // This handler logs every ping reply, in addition to any callback passed to a single
            // Send such as the one in OnApplicationFocus.
            _client.Subscribe<UserPingResponse>((sender, message, code) =>
            {
                Debug.Log("UserPingResponse global");
            });
            // Opened last, after all handlers are attached, so events raised while opening reach
            // them.
            _client.Open();
        }

        public void CloseConnection()
        {
            Debug.Log("Close connection");

            if (_client != null)
            {
                // Handlers are detached before closing, so events raised by Close or Dispose are
                // not logged.
                _client.SessionOpened -= SessionOpenedHandler;
                _client.SessionClosed -= SessionClosedHandler;
                _client.SessionError -= SessionErrorHandler;
                _client.MessageSent -= MessageSentHandler;
                _client.MessageReceived -= MessageReceivedHandler;
                _client.MissedHandler -= MissedHandler;

                // Failures while closing are logged instead of thrown to the UI caller. The
                // _client field keeps its reference afterwards.
                try
                {
                    _client.Close();    
                    _client.Dispose();
                }
                catch (Exception ex)
                {
                    Debug.LogError(String.Format("Exception: {0}", ex.Message));
                }
            }
            else
            {
                Debug.Log("_client == null");
            }
        }

        public void Authenticate()
        {            
            var message = new UserAuthenticateRequest
            {
                LoginId = LoginId,
                Token = Token,
                DeviceId = _deviceId
            };

            // Requires OpenConnection to have set _client. Sends the login id, token and device id
            // as a handshake, and OnUserAuthenticate handles the reply.
            _client.Handshake<UserAuthenticateResponse>(message, OnUserAuthenticate);
        }
        
        public void EnergyCostRequest()
        {
            // Asks for the cost of 10 energy. OnEnergyCostResponse logs the reply.
            _client.Send<EnergyCostResponse>(new EnergyCostRequest { EnergyAmount = 10}, OnEnergyCostResponse);
        }

        public void ForcePing()
        {
            Debug.Log("ForcePing");

            if (_client == null)
            {
                Debug.LogError("_client == null");
                return;
            }

            _client.ForcePing();
        }

        public void IsConnected()
        {
            Debug.Log("IsConnected?");

            if (_client == null)
            {
                Debug.LogError("_client == null");
                return;
            }

            Debug.Log("IsConnected: " + _client.IsConnected);
        }

        public void SetRunInBackground(bool isOn)
        {
            Application.runInBackground = isOn;
        }

        private void OnEnergyCostResponse(IClient sender, EnergyCostResponse message, ResponseStatusCode code)
        {
            Debug.Log("EnergyCostResponse");
        }

        private void OnUserAuthenticate(IClient sender, UserAuthenticateResponse message, ResponseStatusCode code)
        {
            // Logs the status code with the session id and access status from the reply.
            Debug.Log(String.Format("Authenticated. Code: {0}, Session ID: {1}, User Access Status: {2}", code, message.SessionId, message.UserAccessStatus));
        }

        private void SessionOpenedHandler(IClient client, SessionOpenedEvent sessionOpenedEvent)
        {
            Debug.Log("Session opened");
        }

        private void SessionClosedHandler(IClient client, SessionClosedEvent sessionClosedEvent)
        {
            Debug.Log("Session closed");
        }

        private void SessionErrorHandler(IClient client, SessionErrorEvent sessionErrorEvent)
        {
            Debug.Log("Session error: " + sessionErrorEvent.Exception);
        }

        private void MessageSentHandler(IClient client, Indigo.Network.Shared.IMessage message)
        {
            Debug.Log("Message sent");
        }

        private void MessageReceivedHandler(IClient client, IMessageContext messageContext)
        {            
            // Decodes the raw message bytes as UTF-8 text so the payload can be read in the log.
            Debug.Log(String.Format("Message received. Status: {0}, {1}", messageContext.Status, System.Text.Encoding.UTF8.GetString(messageContext.Data)));
        }

        private void MissedHandler(IClient client, SessionMessageEvent sessionMessageEvent)
        {
            Debug.Log("Missed");
        }
    }
}
