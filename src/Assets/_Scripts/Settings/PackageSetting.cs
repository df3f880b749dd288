/*
 * Selects build-specific settings from package assets loaded out of the Resources Database folder,
 * keyed by the enum fields on this asset. GetBranchSetting picks one of four package assets by
 * branch identifier. The puppet, fork and filiation lookups each read one fixed package and match
 * the active identifier against its list.
 */
using UnityEngine;

public class PackageSetting : ScriptableObject {
    public string selfVersion;
    public BranchIdentifier ActiveBranchSetting;
    public PuppetIdentifier ActivePuppetInfo;
    public ForkIdentifier ActiveForkInfo;
    public FiliationIdentifier ActiveFiliationInfo;
    public BuildTargetPlat ActiveBuildTarget;

    private EvroTixAndroidPackage CLAP;
    private EvroTixIosPackage CLIP;
    private EvroTixPCPackage CLPP;

    public PackageSetting() {

    }

    public BranchSetting GetBranchSetting() {
        return GetBranchSetting(ActiveBranchSetting);
    }

    /// <summary>
    /// Maps each branch identifier to its package asset path and reads that package's
    /// MainBranchSetting. The version stamp is written onto the DeepClone result, not onto the
    /// loaded asset's field. Example: Five126 loads Database/T5126PCPackage and returns its setting
    /// with nowSelfVersion equal to selfVersion.
    /// </summary>
    public BranchSetting GetBranchSetting(BranchIdentifier type) {
        BranchSetting _info = null;
        switch (type) {
            case BranchIdentifier.EvroTix:
                EvroTixPCPackage plp = Resources.Load(@"Database/EvroTixPCPackage") as EvroTixPCPackage;
                _info = plp.MainBranchSetting;
            break;
            case BranchIdentifier.Five126:
                T5126PCPackage tpp = Resources.Load(@"Database/T5126PCPackage") as T5126PCPackage;
                _info = tpp.MainBranchSetting;
            break;
            case BranchIdentifier.SelteLor:
                SelteLorIosPackage iip = Resources.Load(@"Database/SelteLorIosPackage") as SelteLorIosPackage;
                _info = iip.MainBranchSetting;
            break;
            case BranchIdentifier.Sollaren:
                SollaRenPCPackage ypp = Resources.Load(@"Database/SollaRenPCPackage") as SollaRenPCPackage;
                _info = ypp.MainBranchSetting;
            break;
        }
        BranchSetting resultBranchInfo = _info.DeepClone();
        resultBranchInfo.nowSelfVersion = selfVersion;
        return resultBranchInfo;
    }

    /// <summary>
    /// Scans the whole list, so the last entry whose type equals ActivePuppetInfo wins. When none
    /// match, the first entry is returned, so the list must hold at least one item. GetForkInfo and
    /// GetFiliationInfo follow the same rule.
    /// </summary>
    public PuppetInfo GetPuppetInfo() {
        EvroTixIosPackage clip = Resources.Load(@"Database/EvroTixIosPackage") as EvroTixIosPackage;
        PuppetInfo[] list = clip.PuppetInfoList;
        PuppetInfo result = list[0];
        foreach (PuppetInfo pi in list) {
            if (pi.type == ActivePuppetInfo) {
                result = pi;
            }
        }
        return result;
    }

    public ForkInfo GetForkInfo() {
        EvroTixAndroidPackage clap = Resources.Load(@"Database/EvroTixAndroidPackage") as EvroTixAndroidPackage;
        ForkInfo[] list = clap.ForkInfoList;
        ForkInfo result = list[0];
        foreach (ForkInfo fi in list) {
            if (fi.type == ActiveForkInfo) {
                result = fi;
            }
        }
        return result;
    }

    public FiliationInfo GetFiliationInfo() {
        SollaRenPCPackage yhpp = Resources.Load(@"Database/SollaRenPCPackage") as SollaRenPCPackage;
        FiliationInfo[] list = yhpp.FiliationInfoList;
        FiliationInfo result = list[0];
        foreach (FiliationInfo fi in list) {
            if (fi.type == ActiveFiliationInfo) {
                result = fi;
            }
        }
        return result;
    }

}
