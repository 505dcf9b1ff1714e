/*
 * Shows one randomly chosen loading tip in the labelTipComment child label when the loading screen
 * starts. Awake caches the label before Start picks the tip.
 */
using UnityEngine;

public class LoadingBeforeBattleCtr : MonoBehaviour {
    private UILabel labelTipComment;

    private void Awake() {
        labelTipComment = transform.FindChild("labelTipComment").GetComponent<UILabel>();
    }
	
    private void Start() {
        // The integer overload excludes the upper bound, so this gives 0 to 10. A roll of 0
        // matches no case, so in 1 roll out of 11 the label keeps the text it already had.
        int randomIndex = Random.Range(0, 11);
        ShowTip(randomIndex);
	}

    private void ShowTip(int index) {
        // Indexes 1 to 10 map one to one onto TIP_1 to TIP_10. Any other value leaves the label
        // unchanged.
        switch(index) {
            case 1:
                labelTipComment.text = Message.Ins.TIP_1;
                break;
            case 2:
                labelTipComment.text = Message.Ins.TIP_2;
                break;
            case 3:
                labelTipComment.text = Message.Ins.TIP_3;
                break;
            case 4:
                labelTipComment.text = Message.Ins.TIP_4;
                break;
            case 5:
                labelTipComment.text = Message.Ins.TIP_5;
                break;
            case 6:
                labelTipComment.text = Message.Ins.TIP_6;
                break;
            case 7:
                labelTipComment.text = Message.Ins.TIP_7;
                break;
            case 8:
                labelTipComment.text = Message.Ins.TIP_8;
                break;
            case 9:
                labelTipComment.text = Message.Ins.TIP_9;
                break;
            case 10:
                labelTipComment.text = Message.Ins.TIP_10;
                break;
        }
    }
}
