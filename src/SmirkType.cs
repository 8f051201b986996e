/// <summary>
/// Kinds of smirk: generic, goo, missile, speed and gas.
/// </summary>
public enum SmirkType {
	generic,
	goo,
	missile,
	speed,
	gas
}
