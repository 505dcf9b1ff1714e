/*
 * Holds an int all-field-clear value and an all-dialogue-done flag.
 */
namespace Model

{
    public class SelectDialogueInfo
    {
        public int isAllFieldClear;
        public bool isAllDialogueDone;
    }
}
