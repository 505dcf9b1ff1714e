/// <summary>
/// comment_type codes of ref_operator_comment. Gift comments are type 2 (read as a bare number
/// by OperatorShowGiftEffect); mission comments are type 3.
/// </summary>
public enum OPERATORCOMMENT
{
	COMMENT_MISSION = 3,
}
