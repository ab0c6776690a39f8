using System.Collections;
using UnityEngine;

namespace composeScene.Layout
{
	/// <summary>
	/// The evolution effect: the unit before and after (stand illustrations), played by its tweens;
	/// the callback runs when they stop.
	/// </summary>
	public class EvolutionEffect : UnitLayoutBase
	{
		const int SCENE_OBJ_ID = 107;
		GameObject _root;
		DefaultHandler _finished;
		bool _playing;

		protected override GameObject InstanceObject { get { return _root; } }

		public override int[] LODNumbers { get { return new int[] { SCENE_OBJ_ID }; } }

		public override IEnumerator Initialize()
		{
			if (_root == null)
			{
				_root = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(SCENE_OBJ_ID);
				RegisterTweenAnimation<UITweener>(_root, 0, false, true);
			}
			_initialized = true;
			yield break;
		}

		// Loaded while the evolution request runs; the menu initializes it itself only when the load has not ended.
		protected override void PostLoadResource() { StartCoroutine(Initialize()); }

		public void StartEffect(int baseUnitId, int evolUnitId, DefaultHandler finished)
		{
			_finished = finished;
			StartCoroutine(Play(baseUnitId, evolUnitId));
		}

		// The stands' atlases (UnitParam atlasBundleLabel) are loaded first, as the build-up effect loads its unit's.
		IEnumerator Play(int baseUnitId, int evolUnitId)
		{
			foreach (int label in new int[] { g_db.UnitParam.get_atlasBundleLabel(baseUnitId), g_db.UnitParam.get_atlasBundleLabel(evolUnitId) })
			{
				if (label <= 0 || AttractInput.AttractUserInput.Singleton.IsLoaded(label)) continue;
				yield return StartCoroutine(AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(label).Wait());
				AttractInput.AttractUserInput.Singleton.SetAtlasMaterial(label, 3);
			}
			SetupStandSprite(SearchObject(_root, "Chr_Stand_Before"), baseUnitId);
			SetupStandSprite(SearchObject(_root, "Chr_Stand_After"), evolUnitId);
			FrameIn();
			_playing = true;
		}

		void Update()
		{
			if (!_playing || !IsStopAnimation()) return;
			_playing = false;
			if (_finished != null) _finished();
		}

		public override void SetVisibility(bool flag)
		{
			base.SetVisibility(flag);
			if (_root != null) _root.SetActive(flag);
		}
	}
}
