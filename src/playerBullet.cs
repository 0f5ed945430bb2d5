/// <summary>
/// The player's shot: the same flight as an enemy Bullet, tagged "bullet" by the robot that fires it.
/// </summary>
public class playerBullet : Bullet
{
}
