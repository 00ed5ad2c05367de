/*
 * Stage component with no members of its own; all clear logic comes from BaseColoStage.
 */
using UnityEngine;

public class ColoStage : BaseColoStage {
}
