/// <summary>
/// A Projectile subclass that declares no members, so it uses Projectile's behaviour unchanged.
/// </summary>
public class RabbitGun : Projectile {


}
