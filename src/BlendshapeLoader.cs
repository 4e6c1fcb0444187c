/*
 * Holds an actor's appearance data: blendshape weights keyed by name, hairstyle, facial hair and
 * facial detail ids, and hair color as four integer channels. ActorLoader's text format reads and
 * writes these fields directly on the component, padding the ids to two digits and the color
 * channels to three. The string fields hold default blendshape names, one per facial feature, each
 * equal to its field name without the Name suffix.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    public class BlendshapeLoader : MonoBehaviour
    {
        /// <summary>
        /// Keyed by blendshape name. ActorLoader's parser reads the name up to the first '_', and
        /// its save path replaces a null dictionary with an empty one.
        /// </summary>
        public Dictionary<string, float> Blendshapes = new Dictionary<string, float>();
        /// <summary>
        /// These ids are saved and read back as two-digit fields by ActorLoader.
        /// </summary>
        public int HairstyleID;
        public int FacialHairID;
        public int FacialDetailID;
        /// <summary>
        /// The color channels are saved and read back as three-digit fields by ActorLoader.
        /// </summary>
        public int HairColorR;
        public int HairColorG;
        public int HairColorB;
        public int HairColorA;
        /// <summary>
        /// Renderer whose shared mesh LoadBlendshapes inspects; it has to be assigned before that
        /// call.
        /// </summary>
        public SkinnedMeshRenderer MeshRenderer;

        /// <summary>
        /// Being public strings, these are serialized by Unity, so a value set in the inspector
        /// replaces the default.
        /// </summary>
        public string JawDefinitionName = "JawDefinition";
        public string ForeheadWidthName = "ForeheadWidth";
        public string HeadShape02Name = "HeadShape02";
        public string HeadShape03Name = "HeadShape03";
        public string CheekboneSizeName = "CheekboneSize";
        public string CheekbonesThinName = "CheekbonesThin";
        public string CheeksDepthName = "CheeksDepth";
        public string EyelidsDepthName = "EyelidsDepth";
        public string EyelidsSizeName = "EyelidsSize";
        public string EyelidsTopName = "EyelidsTop";
        public string EyelidsTopHeightName = "EyelidsTopHeight";
        public string EyelidsInnerShapeName = "EyelidsInnerShape";
        public string EyelidsOuterShapeName = "EyelidsOuterShape";
        public string EyesAngleName = "EyesAngle";
        public string EyeInsideDepthName = "EyeInsideDepth";
        public string ChinDepthName = "ChinDepth";
        public string ChinDimpleName = "ChinDimple";
        public string ChinFillName = "ChinFill";
        public string ChinWidthName = "ChinWidth";
        public string ChinNarrowName = "ChinNarrow";
        public string CleftChinName = "CleftChin";
        public string LipPeakName = "LipPeak";
        public string LipShape1Name = "LipShape1";
        public string LipShape2Name = "LipShape2";
        public string LipShape3Name = "LipShape3";
        public string LowerLipSizeName = "LowerLipSize";
        public string LowerLipWidthName = "LowerLipWidth";
        public string LowerLipDepthName = "LowerLipDepth";
        public string UpperLipSizeName = "UpperLipSize";
        public string UpperLipWidthName = "UpperLipWidth";
        public string UpperLipDepthName = "UpperLipDepth";
        public string MouthHeightName = "MouthHeight";
        public string MouthSizeName = "MouthSize";
        public string MouthWidthName = "MouthWidth";
        public string NoseAngleName = "NoseAngle";
        public string NoseBridgeDepthName = "NoseBridgeDepth";
        public string NoseBridgeHeightName = "NoseBridgeHeight";
        public string NoseBridgeScewName = "NoseBridgeScew";
        public string NoseBridgeSlopeName = "NoseBridgeSlope";
        public string NoseBridgeWidthName = "NoseBridgeWidth";
        public string NoseBumpName = "NoseBump";
        public string NoseDepthName = "NoseDepth";
        public string NoseHeightName = "NoseHeight";
        public string NosePinchName = "NosePinch";
        public string NoseRidgeName = "NoseRidge";
        public string NoseRidgeWidthName = "NoseRidgeWidth";
        public string NoseSidePositionName = "NoseSidePosition";
        public string NoseSizeName = "NoseSize";

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Logs the blend shape count of the shared mesh on MeshRenderer; a null MeshRenderer
        /// throws here.
        /// </summary>
        public void LoadBlendshapes(Dictionary<string, float> blendshapes)
        {
            Debug.Log($"csbss - {MeshRenderer.sharedMesh.blendShapeCount}");
        }

    }
}
