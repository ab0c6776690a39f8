/*
 * Builds a network request for event data and reports the result through a callback. Success
 * parses the response and passes the event array, or null when the response reports failure, and
 * Failed passes null. SetupRequest is the only way to create the handler, because the constructor
 * is private.
 */
using System;
using UnityEngine;

namespace composeScene
{
    /// <summary>
    /// イベント開催情報取得 
    /// </summary>
    class NHGetCharacterEvent : NetworkManager.Handler
    {
        Action<REM_STRUCT_event_data[]> _callBack;

        NHGetCharacterEvent( MonoBehaviour owner, Action<REM_STRUCT_event_data[]> callBack )
        {
            client = new WWWClient( owner, "main/character/get_event" );

            RQM_RENLANO_main_character_get_event rqData = new RQM_RENLANO_main_character_get_event();
            rqData.setRequestData( ref client );

            // Success and Failed become the handler's result hooks for the request built above.
            method = Success;
            failed = Failed;

            _callBack = callBack;
        }

        public static NHGetCharacterEvent SetupRequest( MonoBehaviour owner, Action<REM_STRUCT_event_data[]> callBack )
        {
            return new NHGetCharacterEvent( owner, callBack );
        }

        REM_RENLANO_Base Success( string text )
        {
            REM_RENLANO_main_character_get_event data = new REM_RENLANO_main_character_get_event();
            data.Init( text );
            if ( data.isProcessSuccess() )
            {
                REM_STRUCT_event_data[] rem_data = data.event_data.ToArray();
                // Callers receive null both for an unsuccessful response and for a failed request,
                // while the parsed data is returned either way.
                _callBack( rem_data );
            }
            else
            {
                _callBack( null );
            }

            return data;
        }

        void Failed()
        {
            _callBack( null );
        }
    }
}
