using System.Collections; using System.Collections.Generic; using UnityEngine; internal class SteamVR_Action_In {}
