using System;
using UnityEngine;
using System.IO;
using System.Net;
using LitJson;

namespace Dalvevan
{
    // HTTP methods for sessions
    static class Session
    {
        // session event flag
        internal static bool sessionStarted = false;

        // session started results for callback
        internal static SessionCallback sessionCallback;

        // session info
        internal static SessionObj currentSession;

	    // used to store only session_id
	    internal static string sessionId = null;

        // supported_orientation_type
        internal static int supportedOrientationType = 1;

	    // testing mode
	    internal static bool testingMode= false;
		
        // data in file
	    internal static Storage storage = Utility.LoadStorage();

        // flag for storage
        internal static bool storageSuccess = false;

        // starts a session; queries if install was made or not
        public static void StartSession(string signature, SessionCallback callback)
        {
            // A second call after success reports SUCCESS at once without contacting the server,
            // so the signature passed the second time is ignored.
            if (sessionStarted)
            {
                if (callback != null)
                {
                    callback(SessionStartResult.SUCCESS);
                }
                return;
            }

            // update session listener
            sessionCallback = callback;

            // send session start request
            Client.StartSession(signature, new StringTypeCallback(StartSessionCallback));
        }

        /// <summary>
        /// This overload takes the raw HttpWebResponse; unlike the string overload it never invokes
        /// sessionCallback, so a caller relying on it gets no result.
        /// </summary>
        internal static void StartSessionCallback(HttpWebResponse response)
        {
            Stream dataStream = response.GetResponseStream();
            StreamReader reader = new StreamReader(dataStream);
            string responseFromServer = reader.ReadToEnd();

            // Important to close the ServerResponse when the client has finished using it.
            // Clean up the streams used.
            response.Close();

            // JsonMapper maps by field name, so SessionObj fields must keep the server's
            // snake_case keys (session_id, supported_orientation_type, testing_flg).
            currentSession = JsonMapper.ToObject<SessionObj>(responseFromServer);
            sessionId = currentSession.session_id;
            supportedOrientationType = currentSession.supported_orientation_type;

            Logger.Debug("RESPONSE: " + responseFromServer);
            Logger.Debug("SESSION ID: " + sessionId);
            Logger.Debug("ORIENTATION: " + supportedOrientationType);

            // An empty or missing session_id leaves sessionStarted false, so a later StartSession
            // retries instead of short-circuiting.
            if (String.IsNullOrEmpty(sessionId))
            {
                Debug.LogWarning("No session id returned");
            }
            else
            {
                sessionStarted = true;

                // error checks
                if (currentSession.testing_flg)
                {
                    // testingMode is only ever set to true here, never reset, so one testing
                    // response keeps it on for the process lifetime.
                    testingMode = true;
                }

                // install
                Install();
            }
        }

        // starts a session
        private static void StartSessionCallback(string responseFromServer)
        {
            // A malformed or empty body counts as one without a session id, so the listener gets
            // FAILED.
            try
            {
                currentSession = JsonMapper.ToObject<SessionObj>(responseFromServer) ?? new SessionObj();
            }
            catch (JsonException)
            {
                currentSession = new SessionObj();
            }
            sessionId = currentSession.session_id;
            supportedOrientationType = currentSession.supported_orientation_type;

            Logger.Debug("RESPONSE: " + responseFromServer);
            Logger.Debug("SESSION ID: " + sessionId);
            Logger.Debug("ORIENTATION: " + supportedOrientationType);

            if (String.IsNullOrEmpty(sessionId))
            {
                Debug.LogWarning("No session id returned");
                if (sessionCallback != null)
                {
                    sessionCallback(SessionStartResult.FAILED);
                }
            }
            else
            {
                // Set before the user callback so IsSessionStarted already reports true inside
                // that callback.
                sessionStarted = true;

                // error checks
                if (currentSession.testing_flg)
                {
                    testingMode = true;
                }

                // user callback
                if (sessionCallback != null)
                {
                    // The user callback runs before Install, so the install request is sent after
                    // any work the callback does.
                    sessionCallback(SessionStartResult.SUCCESS);
                }

                // install
                Install();
            }
            // Cleared after every response so a later session cannot fire a stale listener.
            sessionCallback = null;
        }

        // send install flags for when :
        // 1. session succeeded
        // 2. no flag exists
        internal static void Install()
        {
            // No file or installed flag
            if (storage.installed == true)
            {
                // Installed is persisted, so the install request is sent at most once per stored
                // file, not once per session.
                return;
            }

            // testingMode must be set before this call, which is why Install runs after the
            // testing_flg check.
            Client.Install(new StringTypeCallback(InstallSuccessful), testingMode);
        }

        internal static void InstallSuccessful(string response)
        {
            // Only the in-memory flag changes here; the file is written later by
            // DalvevanManager.Update, which watches storageSuccess.
            storage.installed = true;
            storageSuccess = true;
        }

        internal static bool IsTesting()
        {
            // Throws if called before any session response has set currentSession.
            if (currentSession.testing_flg)
            {
                return true;
            }
            return false;
        }
    }
}
