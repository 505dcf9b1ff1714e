using UnityEngine;

public class SkillIconViewCtr : MonoBehaviour
{
}
