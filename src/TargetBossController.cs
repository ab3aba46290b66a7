/*
 * Introduces a set of modules and ends the section once every module's life is gone. Modules call
 * OnModuleHit when they die, and the dead flag makes the ending happen only once.
 */
using com.ootii.Messages;
using DG.Tweening;
using UnityEngine;

public class TargetBossController : MonoBehaviour
{
    public TargetBossModuleController[] targetBossModules;
    private bool dead = false;

    private void OnEnable()
    {
        MessageDispatcher.SendMessage("Disable Guns", 0);
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < targetBossModules.Length; i++)
        {
            Vector3 position = targetBossModules[i].transform.position;
            // Each module starts 100 units up and drops back over 0.7 s, staggered 0.1 s apart, so
            // the third starts at 0.2 s.
            targetBossModules[i].transform.position = new Vector3(position.x, position.y + 100, position.z);
            seq.Insert(i * 0.1f, targetBossModules[i].transform.DOMoveY(position.y, .7f));
        }
        seq.OnComplete(() =>
        {
            for (int i = 0; i < targetBossModules.Length; i++)
            {
                // Modules ignore collisions until this records their landed position.
                targetBossModules[i].SetInitialPosition();
                MessageDispatcher.SendMessage("Enable Guns", 0);
            }       
        });
    }

    public void OnModuleHit()
    {
        bool allModuleAreDead = true;
        foreach (var targetBossModule in targetBossModules)
        {
            if (targetBossModule.moduleLife > 0)
            {
                allModuleAreDead = false;
            }
        }

        if (allModuleAreDead && !dead)
        {
            dead = true;
            MessageDispatcher.SendMessage("End Section", 0);

            gameObject.SetActive(false);
        }
    }
}
