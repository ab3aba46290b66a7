/*
 * Decides what happens when a player bullet hits something, using the other object's tag. Band
 * tags let the bullet through only inside a height window, and the other listed tags count as a
 * hit. A hit spawns particles and returns the bullet to its pool only when the struck object sits
 * on the Towers or Enemy layer.
 */
using UnityEngine;
using HellTap.PoolKit;

public class PlayerBulletCollisionController : MonoBehaviour
{
    /// <summary>
    /// Both pools are looked up once by name. Particles spawn from the first, and the bullet itself
    /// goes back to the second.
    /// </summary>
    Pool particlePool;
    Pool projectilePool;
    
    // Start is called before the first frame update
    void Start()
    {
        particlePool = PoolKit.GetPool("ParticlePool");
        projectilePool = PoolKit.GetPool("ProjectilePool");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision col) {
        bool gameFailed = false;
        switch (col.gameObject.tag) {
            // Height bands are open intervals: LH and LV accept 1.5 < y < 3.5, MH and MV accept
            // 5.5 < y < 7.5, and UH and UV accept 9.5 < y < 11.5. A bullet at y = 2 that hits MH
            // fails, since 2 lies outside 5.5 to 7.5.
            case "LH":
                if (
                    this.transform.position.y > 1.5f
                    && this.transform.position.y < 3.5f
                ) 
                {
                    // Do nothing
                }
                else {
                    gameFailed = true;
                }
                break;
            case "LV":
                if (
                    this.transform.position.y > 1.5f
                    && this.transform.position.y < 3.5f
                ) 
                {
                    // Do nothing
                }
                else {
                    gameFailed = true;
                }
                break;
            case "MH":
                if (
                    this.transform.position.y > 5.5f
                    && this.transform.position.y < 7.5f
                ) 
                {
                    // Do nothing
                }
                else {
                    gameFailed = true;
                }
                break;
            case "MV":
                if (
                    this.transform.position.y > 5.5f
                    && this.transform.position.y < 7.5f
                ) 
                {
                    // Do nothing
                }
                else {
                    gameFailed = true;
                }
                break;
            case "UH":
                if (
                    this.transform.position.y > 9.5f
                    && this.transform.position.y < 11.5f
                ) 
                {
                    // Do nothing
                }
                else {
                    gameFailed = true;
                }
                break;
            case "UV":
                if (
                    this.transform.position.y > 9.5f
                    && this.transform.position.y < 11.5f
                ) 
                {
                    // Do nothing
                }
                else {
                    gameFailed = true;
                }
                break;
            case "Block":
                gameFailed = true;
                break;
            case "Obstacle":
                gameFailed = true;
                break;
            case "Enemy":
                gameFailed = true;
                break;
            case "Egg":
                gameFailed = true;
                break;
            // Damage is applied to the block before the bullet counts as hit, so the tagged object
            // must carry a ShootableBlockController.
            case "ShootableObstacle":
                col.gameObject.GetComponent<ShootableBlockController>().DealDamange();
                gameFailed = true;
                break;
        }
        // Tags not listed leave gameFailed false, so the bullet keeps flying. A failed hit on any
        // layer other than Towers or Enemy also leaves the bullet in place.
        if (gameFailed) {
            if (
                col.gameObject.layer == LayerMask.NameToLayer("Towers")
                || col.gameObject.layer == LayerMask.NameToLayer("Enemy")
            ) {
                particlePool.Spawn("BulletHitParticles", this.transform.position, Quaternion.identity);
                projectilePool.Despawn(gameObject);
            }
        }
    }
}
