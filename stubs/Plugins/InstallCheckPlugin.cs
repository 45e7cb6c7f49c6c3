// Stand-in for the InstallCheckPlugin Android plugin: asks the device stand-in's list of installed
// packages (Host.InstalledPackages).
using UnityEngine;
using UnityEngine.StandIn;

public class InstallCheckPlugin : MonoBehaviour
{
	public bool isInstalled(string package)
	{
		return Host.InstalledPackages != null && Host.InstalledPackages.Contains(package);
	}
}
