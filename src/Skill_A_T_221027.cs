/*
 * Plays a targeting marker with no input. Two circle effects slide in from 100 units to the left
 * and right, then the line and triangle effects appear. After 0.8s all six particle systems stop
 * emitting. One second later the object destroys itself, which gives particles already emitted
 * time to finish.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_T_221027:MonoBehaviour
{
    GameObject goTargetCircleEffect1;
    GameObject goTargetCircleEffect2;
    GameObject goTargetLineEffect1;
    GameObject goTargetTriangleEffect2;
    GameObject goTargetLineEffect2;
    GameObject goTargetTriangleEffect1;
     
    #region MONO
    /// <summary>
    /// The six effects are the children Sub1 to Sub6, all hidden until Start reveals them.
    /// </summary>
    void Awake()
    {
        goTargetCircleEffect1 = this.transform. FindChild ("Sub1" ).gameObject ;
        goTargetCircleEffect2 = this.transform. FindChild ("Sub2" ).gameObject ;
        goTargetLineEffect1 = this.transform. FindChild ("Sub3" ).gameObject ;
        goTargetLineEffect2 = this.transform. FindChild ("Sub4" ).gameObject ;
        goTargetTriangleEffect1 = this.transform. FindChild ("Sub5" ).gameObject ;
        goTargetTriangleEffect2 = this.transform. FindChild ("Sub6" ).gameObject ;



        goTargetCircleEffect1.SetActive(false);
        goTargetCircleEffect2.SetActive( false);
        goTargetLineEffect1.SetActive ( false);
        goTargetLineEffect2.SetActive (false);
        goTargetTriangleEffect1.SetActive (false);
        goTargetTriangleEffect2.SetActive (false);

    }

    IEnumerator Start ()
    {
        // Start waits one frame before creating the tweens.
        yield return null ;

        // HOTween.From moves each circle from the offset back to its current localPosition. The
        // circles are switched on right after their tweens are created.
        Tweener hotHide1LegRight = HOTween.From ( goTargetCircleEffect1.transform ,
            0.5f ,
            new TweenParms ()
            .Prop ( "localPosition", Vector3.left * 100)
            .Ease ( EaseType.EaseOutQuart) )
            ;
        Tweener hotHide2LegRight = HOTween.From ( goTargetCircleEffect2.transform ,
            0.5f ,
            new TweenParms ()
            .Prop ( "localPosition", Vector3.right * 100)
            .Ease ( EaseType.EaseOutQuart) )
            ;
        goTargetCircleEffect1.SetActive ( true) ;
        goTargetCircleEffect2.SetActive ( true) ;

        // Only the first circle's tween is awaited, since both circle tweens share the 0.5s
        // duration.
        while ( ! hotHide1LegRight.isComplete )
        {
            yield return null ;
        }



        goTargetLineEffect1.SetActive ( true);
        goTargetLineEffect2.SetActive (true);
        goTargetTriangleEffect1.SetActive (true);
        goTargetTriangleEffect2.SetActive (true);


        yield return new WaitForSeconds ( 0.8f) ;

        // Emission is turned off instead of deactivating the objects, so live particles can fade
        // out during the final one-second wait.
        goTargetCircleEffect1.GetComponent<ParticleSystem >().enableEmission  = false ;
        goTargetCircleEffect2.GetComponent<ParticleSystem >().enableEmission  = false ;
        goTargetLineEffect1.GetComponent<ParticleSystem >().enableEmission  = false ;
        goTargetLineEffect2.GetComponent<ParticleSystem >().enableEmission  = false ;
        goTargetTriangleEffect1.GetComponent<ParticleSystem >().enableEmission  = false ;
        goTargetTriangleEffect2.GetComponent<ParticleSystem >().enableEmission  = false ;
        yield return new WaitForSeconds ( 1f) ;
        Destroy(this.gameObject);
    }

    #endregion

}
