using UnityEngine;

public class ProjectileBase : MonoBehaviour
{
	/// <summary>
	/// Size value of the projectile, separate from damage.
	/// </summary>
	public float bulletCaliber;
	public string projectileName = "Enter Bullet/Projectile name here...";
	public Sprite hudSprite; // the sprite of the hud for this projectile
}
