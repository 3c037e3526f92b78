/*
 * Forwards AttackEffect and StarEffect to the assigned NpcController, doing nothing when none is
 * set; StarEffect ignores its argument.
 */
using UnityEngine;

public class RelayMessage : MonoBehaviour
{
    private void AttackEffect(int i)
    {
        if (this.npcController != null)
        {
            this.npcController.AttackEffect(i);
        }
    }

    private void StarEffect(int i)
    {
        if (this.npcController != null)
        {
            this.npcController.StarEffect();
        }
    }

    public NpcController npcController;
}
