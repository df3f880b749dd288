/*
 * Asset that PackageSetting reads for the Sollaren branch setting and the filiation list.
 */
using UnityEngine;

public class SollaRenPCPackage : ScriptableObject {

    public BranchSetting MainBranchSetting;
    public FiliationInfo[] FiliationInfoList;

    public SollaRenPCPackage() {

    }
}
