/// <summary>
/// Vehicle identities, with All standing for every one of them.
/// </summary>
public enum VehicleIdentity {
	Marty,
	Melman,
	Gloria,
	Alex,
	DuBois,
	All
}
