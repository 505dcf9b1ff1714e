using UnityEngine;

public class CommentSavePopup_Ctr : MonoBehaviour
{
}
