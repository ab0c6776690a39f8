/*
 * Groups UI bundle labels that share one bundle type, starts their loads, and then hands each
 * loaded asset to the user-input singleton according to that label's bundle type.
 * RegisterUIParamLabel queues labels. StartLoadBundle turns them into load handles. The
 * SetupObject coroutine then waits on each handle in registration order, sets up its asset and
 * removes this component. The label queue and the handle list are the state these calls share, so
 * StartLoadBundle must run before SetupObject or there is nothing to set up.
 */
using AttractInput;
using System.Collections;
using System.Collections.Generic;
using static UITool;
using UnityEngine;

namespace composeScene
{
    /// <summary>
    ///  ロード処理を必要とするUIをまとめて管理するクラス
    /// </summary>
    internal class BundleTypeLoader : MonoBehaviour
    {
        /// <summary>
        /// Pairs a label with its load handle. The handle is null when the label was already loaded
        /// when loading started, and every check here treats null as finished.
        /// </summary>
        struct UILoadHandle
        {
            public UILoadHandle( int labelId, TBassetBundleHandle bundleHandle ) : this()
            {
                id = labelId;
                handle = bundleHandle;
            }

            public int id { get; private set; }
            public TBassetBundleHandle handle { get; private set; }
        }

        [SerializeField]
        int _bundleType;

        [SerializeField]
        int _paramIdCount;

        /// <summary>
        /// Labels waiting for StartLoadBundle. Duplicates are rejected only while a label is still
        /// in the queue.
        /// </summary>
        Queue<int> _paramLabels = new Queue<int>();
        List<UILoadHandle> _loadHandlers = new List<UILoadHandle>();

        /// <summary>
        ///  このクラスのインスタンスを生成します。
        /// </summary>
        /// <param name="obj">ObjectM<UIParam>のゲームオブジェクト</param>
        /// <param name="type">バンドルデータのタイプ</param>
        public static BundleTypeLoader CreateComponent( GameObject obj ,int type )
        {
            // AddComponent attaches a new loader to the given object and Initialize returns it, so
            // the caller gets the new component with its type already set.
            return obj.AddComponent<BundleTypeLoader>().Initialize( type );
        }

        /// <summary>
        /// バンドルデータのタイプ
        /// </summary>
        public int bundleType { get { return _bundleType; } }

        /// <summary>
        /// 内部初期化
        /// </summary>
        /// <param name="type">バンドルデータのタイプ</param>
        BundleTypeLoader Initialize( int type )
        {
            _bundleType = type;
            return this;
        }

        /// <summary>
        /// UIParamテーブルの登録処理
        /// </summary>
        public void RegisterUIParamLabel( int index )
        {
            // A label already waiting in the queue is ignored and not counted again. For example,
            // registering 12, 12 and 7 queues 12 and 7 and raises _paramIdCount by 2.
            if( _paramLabels.Contains( index ) == true ){
                return;
            }
            _paramLabels.Enqueue( index );
            ++_paramIdCount;
        }

        /// <summary>
        /// UnityEngineObjectのロードなどを開始する
        /// </summary>
        public void StartLoadBundle()
        {
            // Clearing first means a repeated call replaces the earlier handles instead of adding
            // to them. The queue is drained completely, so labels registered afterwards need
            // another call.
            _loadHandlers.Clear();

            while ( _paramLabels.Count > 0 ) {
                int currentLabel = _paramLabels.Dequeue();

                TBassetBundleHandle handle = null;
                // A label the singleton reports as loaded gets a null handle instead of a new load
                // request, so it passes straight through IsLoading and SetupObject.
                if ( AttractUserInput.Singleton.IsLoaded( currentLabel ) == false )
                {
                    // ロードが始まっているかどうかのハンドルを取得
                    handle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad( currentLabel );
                }

                _loadHandlers.Add( new UILoadHandle( currentLabel, handle ) );
            }
        }

        /// <summary>
        /// ロード中かどうか
        /// </summary>
        public bool IsLoading()
        {
            // Returns true while any non-null handle is unfinished. An empty list, or one holding
            // only null handles, gives false.
            foreach( UILoadHandle handle in _loadHandlers ){
                if( handle.handle != null && handle.handle.IsDone() == false ){
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ロードしたバンドルデータをUIにセットするための処理を開始する
        /// </summary>
        public IEnumerator SetupObject()
        {
            // Handles are handled in registration order, and each one waits a frame at a time
            // until its own load is done. A slow early label therefore delays setup of later
            // labels even if they have already finished.
            foreach ( UILoadHandle handle in _loadHandlers ) {
                while( handle.handle != null && handle.handle.IsDone() == false ){
                    yield return null;
                }
                SetupObject( handle.id );
            }

            _loadHandlers.Clear();

            // The component destroys itself once all its labels are set up, so each loader serves
            // a single load pass.
            Destroy( this );

            yield break;
        }

        /// <summary>
        /// ロードしたバンドルデータをUIにセットする
        /// </summary>
        void SetupObject( int labelValue )
        {
            // The type is read again per label from the UIParam table instead of using
            // _bundleType.
            int bundleType = g_db.UIParam.get_bundleType( labelValue );
            switch ( ( UIPRAM_BUNDLETYPE )bundleType )
            {
                case UIPRAM_BUNDLETYPE.OBJECT:
                    break;
                case UIPRAM_BUNDLETYPE.TEXTURE:
                    // 各コンポーネントにイメージをセット
                    object rb_handle = AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable( labelValue );
                    Texture2D data2D = rb_handle as Texture2D;
                    AttractUserInput.Singleton.AddTextureList( labelValue, data2D );
                    AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload( labelValue );
                    break;
                
                case UIPRAM_BUNDLETYPE.SHADER:
                    break;
                
                case UIPRAM_BUNDLETYPE.ATLAS:
                case UIPRAM_BUNDLETYPE.ATLAS_ADD:
                case UIPRAM_BUNDLETYPE.CULLOFF_ATLAS:
                    // All three atlas kinds share one call, and the raw type value is passed along
                    // with the label.
                    AttractUserInput.Singleton.SetAtlasMaterial( labelValue, bundleType );
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// UIRootなどでセットされるSortOrderを取得する
        /// </summary>
        public int GetSrotOrder()
        {
            // Maps the loader's type to a sort order: shader 0, texture 1, any atlas kind 2,
            // object 3, and -1 for any other value.
            switch ( (UIPRAM_BUNDLETYPE)_bundleType ) {
                case UIPRAM_BUNDLETYPE.OBJECT:
                    return 3;

                case UIPRAM_BUNDLETYPE.TEXTURE:
                    return 1;

                case UIPRAM_BUNDLETYPE.SHADER:
                    return 0;

                case UIPRAM_BUNDLETYPE.ATLAS:
                case UIPRAM_BUNDLETYPE.ATLAS_ADD:
                case UIPRAM_BUNDLETYPE.CULLOFF_ATLAS:
                    return 2;

                default:
                    break;
            }
            return -1;
        }
    }
}
