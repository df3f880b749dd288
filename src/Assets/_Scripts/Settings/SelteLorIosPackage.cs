/*
 * Asset holding the BranchSetting that PackageSetting reads for SelteLor.
 */
using UnityEngine;

public class SelteLorIosPackage : ScriptableObject {

    public BranchSetting MainBranchSetting;

    public SelteLorIosPackage() {

    }
}
