/*
 * Singleton-keeper subclass holding inspector-assigned lists of UI atlas and font resources; it
 * has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;



public class AtlasPreserve : MiSingletonKeeper< AtlasPreserve > 
{
    #region Variables
    public List< UIAtlasResource > m_liAtlasResources   = new List< UIAtlasResource >();
    public List< UIFontResource > m_liFontResources     = new List< UIFontResource >();
    #endregion Variables
}
