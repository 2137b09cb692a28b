/*
 * Holds one material as a value type: diffuse, ambient, specular and emissive colours, a specular
 * power, eight texture slots and an effect. Initialize sets every colour component and the power
 * to 1.0 and clears every texture and the effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    //マテリアル
    public struct MaterialSet
    {
        public Vector4 mtlDiffuse;
        public Vector4 mtlAmbient;
        public Vector4 mtlSpecular;
        public Vector4 mtlEmissive;
        public float mtlPower;

        /// <summary>
        /// None of the eight texture slots is read here, and Initialize leaves each one null until
        /// a caller assigns it.
        /// </summary>
        public Texture2D tex0;
        public Texture2D tex1;
        public Texture2D tex2;
        public Texture2D tex3;
        public Texture2D tex4;
        public Texture2D tex5;
        public Texture2D tex6;
        public Texture2D tex7;

        public Effect effect;

        //初期化
        public void Initialize()
        {
            // Because MaterialSet is a struct, calling Initialize on a copy leaves the original
            // fields untouched.
            mtlDiffuse.X = 1.0f;
            mtlDiffuse.Y = 1.0f;
            mtlDiffuse.Z = 1.0f;
            mtlDiffuse.W = 1.0f;

            mtlAmbient.X = 1.0f;
            mtlAmbient.Y = 1.0f;
            mtlAmbient.Z = 1.0f;
            mtlAmbient.W = 1.0f;

            mtlSpecular.X = 1.0f;
            mtlSpecular.Y = 1.0f;
            mtlSpecular.Z = 1.0f;
            mtlSpecular.W = 1.0f;

            mtlEmissive.X = 1.0f;
            mtlEmissive.Y = 1.0f;
            mtlEmissive.Z = 1.0f;
            mtlEmissive.W = 1.0f;

            mtlPower = 1.0f;

            tex0 = null;
            tex1 = null;
            tex2 = null;
            tex3 = null;
            tex4 = null;
            tex5 = null;
            tex6 = null;
            tex7 = null;

            effect = null;
        }
    }
}
