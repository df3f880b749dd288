/*
 * Picks the logo object for a build from inspector-assigned lists. getLogo starts from defaultLogo
 * and takes the first branch entry matching the branch. A more specific list can then override it:
 * the fork list on Android or the puppet list on iOS for EvroTix, and the filiation list for
 * Sollaren. A list with no match keeps the earlier choice, so the result falls back from specific
 * to branch to default.
 */
using UnityEngine;

[System.Serializable]
public struct LogoSetting
{
    public GameObject defaultLogo;

    public BranchWithGameObject[] branchList;

    public PuppetWithGameObject[] puppetList;

    public ForkWithGameObject[] forkList;

    public FiliationWithGameObject[] filiationList;

    public GameObject getLogo(BranchIdentifier branch, PuppetIdentifier puppet, ForkIdentifier fork, FiliationIdentifier filiation, BuildTargetPlat target)
    {
        GameObject logo = defaultLogo;
        foreach (BranchWithGameObject bwg in branchList)
        {
            if (bwg.identifier == branch)
            {
                logo = bwg.go;
                // Only the first matching branch entry is used.
                break;
            }
        }

        switch (branch)
        {
            case BranchIdentifier.EvroTix:
                // Other build targets under EvroTix keep the branch-level logo.
                switch (target)
                {
                    case BuildTargetPlat.Android:
                        foreach (ForkWithGameObject fwg in forkList)
                        {
                            if (fwg.identifier == fork)
                            {
                                logo = fwg.go;
                                break;
                            }
                        }
                        break;
                    case BuildTargetPlat.IOS:
                        foreach (PuppetWithGameObject pwg in puppetList)
                        {
                            if (pwg.identifier == puppet)
                            {
                                logo = pwg.go;
                                break;
                            }
                        }
                        break;
                }
                break;
            case BranchIdentifier.Sollaren:
                foreach (FiliationWithGameObject fwg in filiationList)
                {
                    if (fwg.identifier == filiation)
                    {
                        logo = fwg.go;
                        break;
                    }
                }
                break;
        }

        return logo;
    }
}
