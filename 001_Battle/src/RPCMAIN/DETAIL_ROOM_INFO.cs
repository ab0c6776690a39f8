/*
 * Holds one room's mission id and up to four player records, and converts them to and from an
 * EndianStream in a fixed field order. Every constructor allocates four player slots so that get
 * can fill them in place, and player_infos_len says how many slots are in use; it is the only
 * count written to or read from the stream. length, get and set each return the byte count of the
 * same layout: mission_id, the count, then each used ROOM_PLAYER_INFO. That way, length predicts
 * what set writes.
 */
using System;

using zalvano;

namespace RPCMAIN {
    public class DETAIL_ROOM_INFO {
        public Int32               mission_id;
        public ROOM_PLAYER_INFO[]  player_infos;          // = size4 ROOM_PLAYER_INFO
        public UInt32              player_infos_len;

        public DETAIL_ROOM_INFO() {
            this.player_infos = new ROOM_PLAYER_INFO[ 4 ];
            for( UInt32 i = 0; i < 4; i++ ) {
                this.player_infos[ i ] = new ROOM_PLAYER_INFO();
            }
        }
        /// <summary>
        /// Copies the first _player_infos_len entries through the ROOM_PLAYER_INFO copy constructor
        /// and fills the remaining slots with empty records, so no slot is left null; a length
        /// above 4 throws.
        /// </summary>
        public DETAIL_ROOM_INFO(Int32 _mission_id, ROOM_PLAYER_INFO[] _player_infos, UInt32 _player_infos_len) {
            this.mission_id        = _mission_id;
            this.player_infos_len  = _player_infos_len;
            if ( _player_infos_len > 4 ) {
                throw new ArgumentOutOfRangeException("In DETAIL_ROOM_INFO Constructor(arg) : _player_infos_len");
            }

            this.player_infos = new ROOM_PLAYER_INFO[ 4 ];
            for( UInt32 i = 0; i < 4; i++ ) {
                if( i >= _player_infos_len ) {
                    this.player_infos[ i ] = new ROOM_PLAYER_INFO();
                    continue;
                }
                this.player_infos[ i ] = new ROOM_PLAYER_INFO( _player_infos[ i ] );
            }
        }
        public DETAIL_ROOM_INFO(DETAIL_ROOM_INFO _src) {
            this.mission_id        = _src.mission_id;
            this.player_infos_len  = _src.player_infos_len;

            if ( _src.player_infos_len > 4 ) {
                throw new ArgumentOutOfRangeException("In DETAIL_ROOM_INFO Constructor(copy) : player_infos_len");
            }

            this.player_infos = new ROOM_PLAYER_INFO[ 4 ];
            for( UInt32 i = 0; i < 4; i++ ) {
                if( i >= _src.player_infos_len ) {
                    this.player_infos[ i ] = new ROOM_PLAYER_INFO();
                    continue;
                }
                this.player_infos[ i ] = new ROOM_PLAYER_INFO ( _src.player_infos[ i ] );
            }
        }

        /// <summary>
        /// Only used slots are counted: for example, two players whose records are 40 bytes each
        /// give 4 + 4 + 80 = 88 bytes.
        /// </summary>
        public static UInt32 length(DETAIL_ROOM_INFO _instance) {
            UInt32 size = 0;
            size += sizeof(Int32);  //mission_id

            size += sizeof(UInt32); //player_infos_len
            for( UInt32 i = 0; i < _instance.player_infos_len; i++) {
                size += ROOM_PLAYER_INFO.length( _instance.player_infos[ i ] ); //player_infos
            }
            return size;
        }

        public static UInt32 get(EndianStream stream, DETAIL_ROOM_INFO _dst) {
            UInt32 size = 0;
            stream.get( out _dst.mission_id ); size += sizeof(Int32);

            stream.get( out _dst.player_infos_len ); size += sizeof(UInt32);
            // The count read from the stream is checked against the preallocated slots before the
            // loop, so an oversized count throws instead of indexing past the array; mission_id
            // and the count are already overwritten when it throws.
            if ( _dst.player_infos_len > _dst.player_infos.Length ) {
                throw new ArgumentOutOfRangeException("In DETAIL_ROOM_INFO get : player_infos_len");
            }
            for ( UInt32 i = 0; i < _dst.player_infos_len; i++ ) {
                size += ROOM_PLAYER_INFO.get(stream, _dst.player_infos[ i ]);
            }
            return size;
        }

        public static UInt32 set(EndianStream stream, DETAIL_ROOM_INFO _src) {
            UInt32 size = 0;
            stream.put( _src.mission_id ); size += sizeof(Int32);

            stream.put( _src.player_infos_len ); size += sizeof(UInt32);
            for ( UInt32 i = 0; i < _src.player_infos_len; i++ ) {
                size += ROOM_PLAYER_INFO.set(stream, _src.player_infos[ i ]);
            }
            return size;
        }
    }
}
