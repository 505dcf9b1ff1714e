/*
 * Plain mutable record holding one attack's attacker and target objects, damage, critical and heal
 * figures, attribute, clan and attack types, and an optional skill; it has no methods.
 */
using UnityEngine;

namespace Model

{
    public class AttackObjectInfo
    {
        public  bool  isDefenceIgnore;
        public  bool  isHP_Half_Damage; // 모바일버전에서는 사용 하지 않음. 
        public  float defencePierce;

        public  GameObject go_Target;
        public  GameObject go_Attacker;
        
        public State.ATTRIBUTE_TYPE attributeType;
        public Vector3 tfAttackRandPos;

        public int shot_image_id;
        public int shot_cnt;
        public float atk;
        public float cri;
        public int heal;
        public int displayValue;
        
        public bool isCritical;

        public State.CLAN_TYPE  clanType; 
        public State.ATTACK_TYPE attackType;

        /// <summary>
        /// Starts null and stays null unless assigned, so readers must check it before use.
        /// </summary>
        public  A_SkillInfo  skillInfo = null;
    }
}
