/// <summary>
/// Five dinosaur kinds numbered in order, from Compsognathus 0 to Velociraptor 4.
/// </summary>
public enum DinosaurType
{
	Compsognathus = 0,
	Pterodactyl,
	Stegosaurus,
	TRex,
	Velociraptor
};
