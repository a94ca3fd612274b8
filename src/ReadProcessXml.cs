/*
 * Loads layout XML from Unity Resources and turns it into nested Hashtables of sprite parts plus a
 * list of MotionModel objects. The root element's first child is read as the sprite section and
 * its next sibling as the motion section: splitLayoutModel handles both, and the other public
 * readers each handle one. Each sprite model element becomes a Hashtable stored in the caller's
 * table under its name attribute. That table holds an image path list under "path" and one
 * parameter table per layer part, keyed by the part's name. Motion models are appended to the
 * instance's motionItems list, which grows across calls on the same instance.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;
using LitJson;

public class ReadProcessXml
{
	/// <summary>
	/// Collects every MotionModel parsed by this instance in document order; nothing in this class
	/// clears it, so each motion read appends to what earlier reads left.
	/// </summary>
	public ArrayList motionItems;

	public ReadProcessXml(){
		motionItems = new ArrayList();
	}

	void init(){
	}

    public XmlElement parseXml(string xmlFileName) {
        // Resources.Load takes a path without extension, so every ".xml" occurrence is removed;
        // e.g. "layout/title.xml" becomes "layout/title".
        xmlFileName = xmlFileName.Replace(".xml", string.Empty);
		// A missing asset leaves textAsset null, and the ToString call on the next line then
		// throws a NullReferenceException.
		var textAsset = (TextAsset) Resources.Load(xmlFileName,typeof(TextAsset));
        string str = textAsset.ToString();
        // 65279 is U+FEFF, the byte order mark; dropping it lets LoadXml start at the declaration
        // or root element. The text must be non-empty, or indexing the first character throws.
        if (str[0] == 65279) {
            str = str.Substring(1, str.Length - 1);
        }

        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities that the document
        // references.
        xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(str);
        
		XmlElement xmlRoot = xmlDocument.DocumentElement;
		return xmlRoot;
    }

    public void splitLayoutModel(string folderName, Hashtable spriteHt, XmlElement layoutRootElement) {
		// Expects the root's first child to be the sprite section and its next sibling the motion
		// section; the casts throw if either is a non-element node such as a comment.
		XmlElement currentElement = (XmlElement)layoutRootElement.FirstChild;
        if (currentElement.Name.Equals("sprite")) {
            // Each child of the sprite section is one model. Its Hashtable is stored under the
            // name attribute before it is filled, so a repeated name replaces the earlier model.
            for (XmlElement childmodel = (XmlElement)currentElement.FirstChild; childmodel != null; childmodel = (XmlElement)childmodel.NextSibling) {
                Hashtable modelHt = new Hashtable();
                string modelName = childmodel.GetAttribute("name");
                spriteHt[modelName] = modelHt;
				readSpriteXml(folderName, modelHt, childmodel, modelName);
            }
		}
		// The second child is examined even when the first was not named "sprite".
		currentElement = (XmlElement)currentElement.NextSibling;
        // An empty second section ends parsing before any motion model is read.
        if (currentElement.FirstChild == null) {
            return;    
        }

		if (currentElement.Name.Equals("motion")) {
			// The XPath steps visit element children only, skipping text and comment nodes. The
			// following-sibling step returns the nearest next element, and null after the last one
			// ends the loop.
			for (XmlElement childmodel = (XmlElement)currentElement.SelectSingleNode("*"); childmodel != null; childmodel = (XmlElement)childmodel.SelectSingleNode("following-sibling::*")) {
                pearsMotionModel(childmodel);
			}
		}
    }

    /// <summary>
    /// Same sprite pass as the first half of splitLayoutModel, without the motion section.
    /// </summary>
    public void readSpriteModel(string folderName, Hashtable spriteHt, XmlElement layoutRootElement) {
		XmlElement currentElement = (XmlElement)layoutRootElement.FirstChild;
        if (currentElement.Name.Equals("sprite")) {
            for (XmlElement childmodel = (XmlElement)currentElement.FirstChild; childmodel != null; childmodel = (XmlElement)childmodel.NextSibling) {
                Hashtable modelHt = new Hashtable();
                string modelName = childmodel.GetAttribute("name");
                spriteHt[modelName] = modelHt;
                readSpriteXml(folderName, modelHt, childmodel, modelName);
            }
		}
    }

    /// <summary>
    /// Reads only the root's second child; no motion items are added unless it is named "motion".
    /// </summary>
    public void readMotionModel(XmlElement layoutRootElement) {
		XmlElement currentElement = (XmlElement)layoutRootElement.FirstChild;
		currentElement = (XmlElement)currentElement.NextSibling;
		if (currentElement.Name.Equals("motion")) {
			for (XmlElement childmodel = (XmlElement)currentElement.SelectSingleNode("*"); childmodel != null; childmodel = (XmlElement)childmodel.SelectSingleNode("following-sibling::*")) {
                pearsMotionModel(childmodel);
			}
        }
    }

    void readSpriteXml(string folderName, Hashtable modelHt, XmlElement spriteElement, string modelName)
    {
        if(spriteElement==null)return;

        // Walks the model element's direct children. "image" sets the path list, and a later image
        // block replaces an earlier one. "layer" adds one parameter table per part into modelHt,
        // and other children are ignored.
        spriteElement = (XmlElement)spriteElement.FirstChild;

        for (;spriteElement!=null;spriteElement=(XmlElement)spriteElement.NextSibling)
        {
            if(spriteElement.Name.Equals("image"))
            {
                modelHt["path"] = parseImageBlock(folderName, spriteElement);
            }else if(spriteElement.Name.Equals("layer"))
            {
                // Recursion starts at depth 1; parts nested at any level end up flat in the same
                // modelHt.
                parseLayerBlock(modelHt, spriteElement, 1, modelName);
            }else
            {
                continue;
            }
        }
    }

    /// <summary>
    /// Builds the list of Resources paths for one image block. A list entry's position is the
    /// "index" a cell refers to. Reading stops at the first child that is not "new", and entries
    /// whose type is not "texture" hold null.
    /// </summary>
    ArrayList parseImageBlock(string i_folderName, XmlElement imageElement)
    {
        ArrayList imagePathAry = new ArrayList();
        imageElement = (XmlElement)imageElement.FirstChild;

        for(;imageElement!=null;imageElement = (XmlElement)imageElement.NextSibling)
        {
            if(!imageElement.Name.Equals("new")){
                break;
            }
            string type = imageElement.GetAttribute("type");//typeのgetAttribute
            if(type.Equals("texture")){
                string pathPath = imageElement.GetAttribute("path");//pathのgetAttribute.
                
				//フォルダを探す
				string folderName = i_folderName;

                pathPath = pathPath.Replace("@l", "_" + LocalizeUtil.localizeSelectString());
                pathPath = pathPath.Replace(".png", string.Empty);
                // Substring tests run in this order and the first match wins, so "common_title"
                // goes to "common/". A name matching none keeps the caller's folder.
                if (pathPath.IndexOf("common") >= 0)
                {
                    folderName = "common/";
                } else if (pathPath.IndexOf("p_") >= 0)
                {
                    folderName = "mode00/plant/";
                } else if (pathPath.IndexOf("title") >= 0)
                {
                    folderName = "title/";
                } else if (pathPath.IndexOf("nameko") >= 0)
                {
					string language = LocalizeUtil.localizeSelectString();
					folderName = "nameko/" + language + "/";

                } else if (pathPath.IndexOf("mode02") >= 0)
                {
                    folderName = "mode02/";
                }

				pathPath = folderName + pathPath;

                imagePathAry.Add(pathPath);
            } else {
                // The null placeholder keeps later entries at the positions that cells refer to by
                // index.
                imagePathAry.Add(null);
            }
        }
        return imagePathAry;
    }

	/// <summary>
	/// Visits every descendant depth first, parent before children, and records each "new" element
	/// into modelHt; depth grows by one per level.
	/// </summary>
	void parseLayerBlock(Hashtable modelHt, XmlElement spriteElement, uint depth, string modelName){
		if (spriteElement.FirstChild == null) {
			return;
		}
		
		XmlElement newElement = spriteElement;
		XmlElement childElement = (XmlElement)spriteElement.FirstChild;

		while (childElement != null) {
			newElement = childElement;
			childElement = (XmlElement)childElement.NextSibling;
			// setPeaceOfLayerHt returns the same table it received, so reassigning keeps modelHt
			// pointing at the model's table.
			modelHt = setPeaceOfLayerHt(modelHt, newElement, modelName);
			parseLayerBlock(modelHt, newElement, depth + 1, modelName);
		}
	}

    /// <summary>
    /// Builds the parameter table for one "new" element and stores it in modelHt under the
    /// element's name attribute, replacing any earlier part with that name. Elements with other
    /// names leave modelHt untouched, and the same table is returned.
    /// </summary>
    Hashtable setPeaceOfLayerHt(Hashtable modelHt, XmlElement newElement, string modelName)
    {
		Hashtable newParam = new Hashtable();
        
		if(newElement.Name.Equals("new"))
        {
			newParam["modelName"]=modelName;
			newParam["type"] = newElement.GetAttribute("type");
			string visible = newElement.GetAttribute("visible");
            bool boolVal;
            // Only the exact text "true" counts as visible; a missing attribute, "True" or "1" all
            // give false.
            if(visible == "true"){
                boolVal = true;
            }else{
                boolVal = false;
            }
			newParam["visible"] = boolVal;
			newParam["name"] = newElement.GetAttribute("name");
			
            float[] f_scale = (float[])ArrayUtil.convertNumberArray(newElement.GetAttribute("scale"), "float");
			newParam["scale"] = f_scale;
            
            // int.Parse throws a FormatException when the attribute is missing or not an integer,
            // which aborts the whole layout read; filter and calc behave the same way.
            int rotation = int.Parse(newElement.GetAttribute("rotation"));
			newParam["rotation"]=rotation;
            
            float[] f_translation = (float[])ArrayUtil.convertNumberArray(newElement.GetAttribute("translation"), "float");
            f_translation = ArrayUtil.convertTranslation(f_translation);
            // Only x and y are doubled after convertTranslation, and any third entry is kept; e.g.
            // a converted [10, -5, 3] is stored as [20, -10, 3].
            f_translation[0] *= 2;
            f_translation[1] *= 2;
            newParam["translation"] = f_translation;

			int filter = int.Parse(newElement.GetAttribute("filter"));
			newParam["filter"]=filter;

			int calc = int.Parse(newElement.GetAttribute("calc"));
			newParam["calc"] = calc;
			
            float[] f_material = (float[])ArrayUtil.convertNumberArray(newElement.GetAttribute("material"), "float");
            newParam["material"] = f_material;
            
            float[] f_rectangle = (float[])ArrayUtil.convertNumberArray(newElement.GetAttribute("rectangle"), "float");
            // All four rectangle values are doubled, e.g. [0, 0, 64, 32] becomes [0, 0, 128, 64];
            // the array needs at least four entries.
            f_rectangle[0] *= 2;
            f_rectangle[1] *= 2;
            f_rectangle[2] *= 2;
            f_rectangle[3] *= 2;
            newParam["rectangle"] = f_rectangle;
            
            XmlElement pareNtElement = (XmlElement)newElement.ParentNode;
            // Root parts record "noParent", which appliesHierarchy skips. Any other part records
            // its XML parent's name attribute, so a part directly under the layer element takes
            // the layer's name.
            if (newElement.GetAttribute("type") == "root") {
	            string pareNt = "noParent";
				newParam["parent"]=pareNt;
            }else
            {
  	            string pareNt = pareNtElement.GetAttribute("name").ToString();
				newParam["parent"]=pareNt;
            }
        
            // Only the first child is checked. When it is an "image" element, its index picks an
            // entry of the model's path list and its size is kept. typeCellCreate unboxes both, so
            // a cell without this child fails there.
            if (newElement.FirstChild != null) {
                XmlElement newModelrElement = (XmlElement)newElement.FirstChild;
                if (newModelrElement.Name.Equals("image")) {
                    int indexNum = int.Parse(newModelrElement.GetAttribute("index"));
                    newParam["index"] = indexNum;
                    
                    float[] size = (float[])ArrayUtil.convertNumberArray(newModelrElement.GetAttribute("size"), "float");

                    newParam["size"] = size;
                }
            }
        
			string limitName = newElement.GetAttribute("name");
			modelHt[limitName]=newParam;
        }        

        return modelHt;
    }

	/// <summary>
	/// Builds the same parameters as setPeaceOfLayerHt, minus modelName, index and size, and uses
	/// the parent name supplied by the caller. It returns the new table instead of storing it. A
	/// non-"new" element yields an empty table, and a null element returns nodeHt unchanged.
	/// </summary>
	Hashtable setNodeChildSiblingHt(Hashtable nodeHt, XmlElement newElement, string parentName)
    {
		if(newElement == null)return nodeHt;
		Hashtable newParam = new Hashtable();
        
		if(newElement.Name.Equals("new"))
        {
			newParam["type"] = newElement.GetAttribute("type");
			string visible = newElement.GetAttribute("visible");
            bool boolVal;
            if(visible == "true"){
                boolVal = true;
            }else{
                boolVal = false;
            }
			newParam["visible"] = boolVal;
			newParam["name"] = newElement.GetAttribute("name");
			
            float[] f_scale = (float[])ArrayUtil.convertNumberArray(newElement.GetAttribute("scale"), "float");
			newParam["scale"] = f_scale;
            
            int rotation = int.Parse(newElement.GetAttribute("rotation"));
			newParam["rotation"]=rotation;
            
            float[] f_translation = (float[])ArrayUtil.convertNumberArray(newElement.GetAttribute("translation"), "float");
            f_translation = ArrayUtil.convertTranslation(f_translation);
            f_translation[0] *= 2;
            f_translation[1] *= 2;
            newParam["translation"] = f_translation;

			int filter = int.Parse(newElement.GetAttribute("filter"));
			newParam["filter"]=filter;

			int calc = int.Parse(newElement.GetAttribute("calc"));
			newParam["calc"] = calc;
			
            float[] f_material = (float[])ArrayUtil.convertNumberArray(newElement.GetAttribute("material"), "float");
            newParam["material"] = f_material;
            
            float[] f_rectangle = (float[])ArrayUtil.convertNumberArray(newElement.GetAttribute("rectangle"), "float");
            f_rectangle[0] *= 2;
            f_rectangle[1] *= 2;
            f_rectangle[2] *= 2;
            f_rectangle[3] *= 2;
            newParam["rectangle"] = f_rectangle;
            
			newParam["parent"]=parentName;
        }        

        return newParam;
    }

    void pearsMotionModel(XmlElement motionElement)
    {
        // Only "model" elements become motion models; other elements are skipped.
        if (motionElement.Name != "model")return;

        MotionModel motionModel = new MotionModel();
        // The object returned by readMotionModelXml is what gets stored, not necessarily the
        // instance created above.
        motionModel = motionModel.readMotionModelXml(motionElement);
        motionItems.Add(motionModel);
    }

    /// <summary>
    /// Returns null when no TextAsset exists at the path; the TextAsset readers below need a
    /// non-null asset.
    /// </summary>
    public TextAsset readXmlTextAsset(string fileName){
		string subFileName = fileName.Replace (".xml", string.Empty);
        var tx = Resources.Load(subFileName, typeof(TextAsset)) as TextAsset;
        return tx;
    }

    /// <summary>
    /// Same sprite pass as readSpriteModel, but starting from an already loaded asset; the BOM
    /// strip and the resolver setting match parseXml.
    /// </summary>
    public void readlayoutModelTextAsset(TextAsset i_tx, Hashtable spriteHt, string folderName)
    {
        string str = i_tx.ToString();
        if (str[0] == 65279) {
            str = str.Substring(1, str.Length - 1);
        }
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(str);
        XmlElement layoutRootElement = xmlDocument.DocumentElement;
        XmlElement currentElement = (XmlElement)layoutRootElement.FirstChild;
        if (currentElement.Name.Equals("sprite"))
        {
            for (XmlElement childmodel = (XmlElement)currentElement.FirstChild; childmodel != null; childmodel = (XmlElement)childmodel.NextSibling)
            {
                Hashtable modelHt = new Hashtable();
                string modelName = childmodel.GetAttribute("name");
                spriteHt[modelName] = modelHt;
                readSpriteXml(folderName, modelHt, childmodel, modelName);
            }
        }
    }

    /// <summary>
    /// Returns null when the root's second child is not "motion". Otherwise it returns the
    /// instance's motionItems list itself, which holds every model this instance has read so far,
    /// not only this asset's.
    /// </summary>
    public ArrayList readMotionModelTextAsset(TextAsset i_tx)
    {
        string str = i_tx.ToString();
        if (str[0] == 65279) {
            str = str.Substring(1, str.Length - 1);
        }
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(str);
        XmlElement layoutRootElement = xmlDocument.DocumentElement;
        XmlElement currentElement = (XmlElement)layoutRootElement.FirstChild;
        currentElement = (XmlElement)currentElement.NextSibling;
        if (currentElement.Name.Equals("motion"))
        {
            for (XmlElement childmodel = (XmlElement)currentElement.SelectSingleNode("*"); childmodel != null; childmodel = (XmlElement)childmodel.SelectSingleNode("following-sibling::*"))
            {
                pearsMotionModel(childmodel);
            }
        } else {
            return null;
        }
        return motionItems;
    }
}
