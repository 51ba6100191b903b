/*
 * Animator state behaviour that, each time its state is entered, enables or disables the
 * SkinnedMeshRenderer on the animator's object to match the active flag.
 */
using UnityEngine;

public class ToggleSkinnedMeshRenderer : StateMachineBehaviour
{
    public bool active;
    private SkinnedMeshRenderer skinnedMeshRenderer;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(skinnedMeshRenderer == null)
        {
            skinnedMeshRenderer = animator.GetComponent<SkinnedMeshRenderer>();
        }

        if(skinnedMeshRenderer != null)
        {
            skinnedMeshRenderer.enabled = active;
        }
    }
}
