/*
 * Moves a child effect object in an endless linear loop around four anchor points that belong to
 * the button. Awake finds the "Sub" child and both sets of four points, then hides the effect.
 * Start picks the normal or operator set from isOperatorButton and puts the effect on that set's
 * first point. It then builds the looping HOTween sequence and only shows the effect after that.
 */
using UnityEngine;
using Holoville.HOTween;

public class MainButtonEffectRect : MonoBehaviour
{
	/// <summary>
	/// Start reads this flag, so it has to be set before Start runs to choose the operator point
	/// set.
	/// </summary>
	public bool isOperatorButton = false;

	public GameObject effect;

	private Transform[] movePoint;
	private Transform[] normalMovePoint = new Transform[4];
	private Transform[] operatorMovePoint = new Transform[4];

	void Awake()
	{
		effect = transform.FindChild ("Sub").gameObject;
		
		normalMovePoint[0] = transform.FindChild("NormalPoint").FindChild("MovePoint1");
		normalMovePoint[1] = transform.FindChild("NormalPoint").FindChild("MovePoint2");
		normalMovePoint[2] = transform.FindChild("NormalPoint").FindChild("MovePoint3");
		normalMovePoint[3] = transform.FindChild("NormalPoint").FindChild("MovePoint4");

		operatorMovePoint[0] = transform.FindChild("OperatorPoint").FindChild("MovePoint1");
		operatorMovePoint[1] = transform.FindChild("OperatorPoint").FindChild("MovePoint2");
		operatorMovePoint[2] = transform.FindChild("OperatorPoint").FindChild("MovePoint3");
		operatorMovePoint[3] = transform.FindChild("OperatorPoint").FindChild("MovePoint4");

		effect.SetActive (false);
	}
	
	void Start ()
	{
		if (isOperatorButton)
		{
			movePoint = operatorMovePoint;
			effect.transform.localPosition = operatorMovePoint[0].localPosition;
		}
		else
		{
			movePoint = normalMovePoint;
			effect.transform.localPosition = normalMovePoint[0].localPosition;
		}

		// Loops(-1) makes the sequence repeat without end; one pass is four 0.6 s legs, 2.4 s in
		// all.
		var seqParm = new SequenceParms();
		seqParm.Loops(-1);
		var seq = new Sequence (seqParm);

		// The legs visit points 1, 3 and 2, then return to point 0, which is where the effect was
		// placed above, so each repeat starts where the last one ended.
		seq.Append (
			HOTween.To (effect.transform, 0.6f, new TweenParms().Prop("localPosition", movePoint[1].localPosition).Ease(EaseType.Linear))
			);

		seq.Append (
			HOTween.To (effect.transform, 0.6f, new TweenParms().Prop("localPosition", movePoint[3].localPosition).Ease(EaseType.Linear))
			);


		seq.Append (
			HOTween.To (effect.transform, 0.6f, new TweenParms().Prop("localPosition", movePoint[2].localPosition).Ease(EaseType.Linear))
		);

		seq.Append (
			HOTween.To (effect.transform, 0.6f, new TweenParms().Prop("localPosition", movePoint[0].localPosition).Ease(EaseType.Linear))
		);

		effect.SetActive (true);

		seq.Play ();
	}
}
