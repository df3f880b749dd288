/*
 * Asset holding the BranchSetting that PackageSetting returns for Five126.
 */
using UnityEngine;

public class T5126PCPackage : ScriptableObject {

    public BranchSetting MainBranchSetting;

    public T5126PCPackage() {

    }
}
