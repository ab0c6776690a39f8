/*
 * Holds one player's entry in a room: a character id, a length-tagged name, a rank, up to two
 * UNIT_INFO records, two 64-bit values and a connection flag. get and set walk the fields in the
 * same order and return the bytes moved, and length computes that total without a stream.
 * DETAIL_ROOM_INFO calls these for each used player slot. Every constructor allocates two unit
 * slots, and unitInfos_len marks how many are in use.
 */
using System;

using zalvano;

namespace RPCMAIN {
    public class ROOM_PLAYER_INFO {
        public UInt32      charaId;

        public String      playerName;        //size[playerName_strlen]
        /// <summary>
        /// The stored length, not playerName itself, sets the byte count in length and is passed to
        /// SetStringToStream; the constructors copy it as given.
        /// </summary>
        public UInt32      playerName_strlen;

        public Int32       playerRank;

        public UNIT_INFO[] unitInfos;         // = size2 UNIT_INFO
        public UInt32      unitInfos_len;     //value <= 2

        public UInt64      resultDataUId;
        public UInt64      lastupdatetime;

        public Byte        connectSucceeded;

        public ROOM_PLAYER_INFO() {
            this.playerName = String.Empty;

            this.unitInfos  = new UNIT_INFO[ 2 ];
            for( UInt32 i = 0; i < 2; i++ ) {
                this.unitInfos[ i ] = new UNIT_INFO();
            }
        }
        /// <summary>
        /// Copies unit records only for indices below _unitInfos_len and fills the other slot with
        /// an empty UNIT_INFO, so both slots are non-null; a count above 2 throws before the array
        /// is built.
        /// </summary>
        public ROOM_PLAYER_INFO(UInt32 _charaId, String _playerName, UInt32 _playerName_strlen, Int32 _playerRank, UNIT_INFO[] _unitInfos, UInt32 _unitInfos_len, UInt64 _resultDataUId, UInt64 _lastupdatetime, Byte _connectSucceeded) {
            this.charaId          = _charaId;
            this.playerName_strlen = _playerName_strlen;
            this.playerName       = _playerName;
            this.playerRank       = _playerRank;

            this.unitInfos_len    = _unitInfos_len;
            if( _unitInfos_len > 2 ) {
                throw new ArgumentOutOfRangeException("In ROOM_PLAYER_INFO Constructor(arg) : _unitInfos_len");
            }

            this.unitInfos = new UNIT_INFO[ 2 ];
            for( UInt32 i = 0; i < 2; i++ ) {
                if( i >= _unitInfos_len ) {
                    this.unitInfos[ i ] = new UNIT_INFO();
                    continue;
                }
                this.unitInfos[ i ] = new UNIT_INFO( _unitInfos[ i ] );
            }

            this.resultDataUId    = _resultDataUId;
            this.lastupdatetime   = _lastupdatetime;
            this.connectSucceeded = _connectSucceeded;
        }
        /// <summary>
        /// Unit records are deep-copied through the UNIT_INFO copy constructor, while playerName is
        /// shared by reference, which is harmless because .NET strings are immutable.
        /// </summary>
        public ROOM_PLAYER_INFO(ROOM_PLAYER_INFO _src) {
            this.charaId           = _src.charaId;
            this.playerName_strlen = _src.playerName_strlen;
            this.playerName        = _src.playerName;
            this.playerRank        = _src.playerRank;

            this.unitInfos_len     = _src.unitInfos_len;
            if( _src.unitInfos_len > 2 ) {
                throw new ArgumentOutOfRangeException("In ROOM_PLAYER_INFO Constructor(copy) : unitInfos_len");
            } 

            this.unitInfos = new UNIT_INFO[ 2 ];
            for( UInt32 i = 0; i < 2; i++ ) {
                if( i >= _src.unitInfos_len ) {
                    this.unitInfos[ i ] = new UNIT_INFO();
                    continue;
                }
                this.unitInfos[ i ] = new UNIT_INFO ( _src.unitInfos[ i ] );
            }

            this.resultDataUId    = _src.resultDataUId;
            this.lastupdatetime   = _src.lastupdatetime;
            this.connectSucceeded = _src.connectSucceeded;
        }

        /// <summary>
        /// With no units the total is 4 + (strlen + 4) + 4 + 4 + 8 + 8 + 1 = 33 + strlen bytes;
        /// each used unit adds its own UNIT_INFO.length.
        /// </summary>
        public static UInt32 length(ROOM_PLAYER_INFO _instance) {
            UInt32 size = 0;
            size += sizeof(UInt32); // charaId
            // The name counts as playerName_strlen bytes plus a 4-byte UInt32 length, so a 6-byte
            // name adds 10.
            size += _instance.playerName_strlen + sizeof(UInt32); //playerName
            // playerRank is an Int32; sizeof(UInt32) gives the same 4 bytes.
            size += sizeof(UInt32); // playerRank
            size += sizeof(UInt32); // unitInfos_len
            for(UInt32 i = 0; i < _instance.unitInfos_len; i++) {
              size += UNIT_INFO.length(_instance.unitInfos[ i ]); //unitInfos
            }
            size += sizeof(UInt64); // resultDataUId
            size += sizeof(UInt64); // lastupdatetime
            size += sizeof(Byte);   // connectSucceeded
            return size;
        }

        public static UInt32 get(EndianStream stream, ROOM_PLAYER_INFO _dst) {
            UInt32 size = 0;
            stream.get( out _dst.charaId ); size += sizeof(UInt32);
            // The helper fills both the name and its length, and its return value is added to the
            // running total like the fixed-size fields.
            size += cRPC_ID.GetStringFromStream(out _dst.playerName, stream, out _dst.playerName_strlen);
            stream.get( out _dst.playerRank ); size += sizeof(UInt32);

            stream.get( out _dst.unitInfos_len ); size += sizeof(UInt32);
            // The count comes from the stream and is checked against the two preallocated slots
            // before any UNIT_INFO is read; fields read earlier are already overwritten when it
            // throws.
            if( _dst.unitInfos_len > _dst.unitInfos.Length ) {
                throw new ArgumentOutOfRangeException("In ROOM_PLAYER_INFO get : unitInfos_len");
            }
            for ( UInt32 i = 0; i < _dst.unitInfos_len; i++ ) {
                size += UNIT_INFO.get(stream, _dst.unitInfos[ i ]);
            }

            stream.get( out _dst.resultDataUId  ); size += sizeof(UInt64);
            stream.get( out _dst.lastupdatetime ); size += sizeof(UInt64);
            stream.get( out _dst.connectSucceeded ); size += sizeof(Byte);
            return size;
        }

        /// <summary>
        /// Writes fields in exactly get's order, so a record written here reads back field for
        /// field.
        /// </summary>
        public static UInt32 set(EndianStream stream, ROOM_PLAYER_INFO _src) {
            UInt32 size = 0;
            stream.put( _src.charaId ); size += sizeof(UInt32);
            size += cRPC_ID.SetStringToStream( _src.playerName, stream, _src.playerName_strlen );
            stream.put( _src.playerRank ); size += sizeof(UInt32);

            stream.put( _src.unitInfos_len ); size += sizeof(UInt32);
            for ( UInt32 i = 0; i < _src.unitInfos_len; i++ ) {
                size += UNIT_INFO.set(stream, _src.unitInfos[ i ]);
            }

            stream.put( _src.resultDataUId  ); size += sizeof(UInt64);
            stream.put( _src.lastupdatetime ); size += sizeof(UInt64);
            stream.put( _src.connectSucceeded ); size += sizeof(Byte);
            return size;
        }
    }
}
