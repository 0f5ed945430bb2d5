/// <summary>
/// Homing missile: a shot that on reaching its target sends it "MissleDamage" and is removed.
/// </summary>
public class Missle : Bullet
{
	protected override void Update()
	{
		base.Update();
		if (target && transform.position == target.transform.position)
		{
			target.SendMessage("MissleDamage");
			Destroy(gameObject);
		}
	}
}
