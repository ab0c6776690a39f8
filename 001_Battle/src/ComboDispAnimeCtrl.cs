/*
 * Shows a combo count on a label and drives its Animator through triggers. SetComboCount only
 * stores the value, and Update copies it to the label when the two differ. SetDispNum defers the
 * combo trigger to the next Update.
 */
using UnityEngine;

public class ComboDispAnimeCtrl : UIAnimationControl
{
	protected global::UnityEngine.Animator _animator;

	protected UILabel _numLabel;

	protected string _num_combo_hash;

	protected string _marker_hash;

	private int _addval;

	private bool _isOrder;

	private void Start()
	{
		this._animator = base.GetComponent<global::UnityEngine.Animator>();
		this._num_combo_hash = "Disp_Num_ComboCount";
		this._marker_hash = "Disp_ComboMarker";
		GameObject gameObject = base.transform.FindChild("Combo_Marker01").gameObject;
		UISprite component = gameObject.GetComponent<UISprite>();
		GameObject gameObject2 = base.transform.FindChild("Num_Combo").gameObject;
		this._numLabel = gameObject2.GetComponent<UILabel>();
		this._numLabel.text = this._addval.ToString();
		// The combo marker starts fully transparent.
		component.color = new Color(1f, 1f, 1f, 0f);
	}

	private void Update()
	{
		string text = this._numLabel.text;
		// int.Parse throws unless the label holds a whole number. Start writes the count into the
		// label before the first Update for this reason.
		if (int.Parse(text) != this._addval)
		{
			this._numLabel.text = this._addval.ToString();
		}
		if (this._isOrder)
		{
			this._isOrder = false;
			this._animator.SetTrigger(global::UnityEngine.Animator.StringToHash("combo"));
		}
	}

	public void DisplayedNum()
	{
		this._animator.SetTrigger(global::UnityEngine.Animator.StringToHash("marker"));
	}

	public void DisplayedCombo()
	{
		this._animator.SetTrigger(global::UnityEngine.Animator.StringToHash("idle"));
	}

	public void SetComboCount(int num)
	{
		this._addval = num;
	}

	public void SetDispNum()
	{
		this._isOrder = true;
	}
}
