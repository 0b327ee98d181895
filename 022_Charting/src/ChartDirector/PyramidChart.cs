using System;
using Charting;

namespace ChartDirector
{
    /// <summary>
    /// A PyramidChart represents a chart that shows relative proportion among different categories using a pyramid.
    /// </summary>
    public class PyramidChart : BaseChart
    {
        private const int REDNER_DEPTH = 1;

        private enum PyramidShading : int { Flat = 0, Gradient = 1, Lighting = 2 };

        private PyramidLayer[] layers;      // The layers in the pyramid

        private double total;               // The total of the layer data

        // the mesh for the surface of pyramid / cone
        private Mesh path;

        private int noOfSides;              // number of sides of pyramid - 1 or less = cone

        // view angles
        private double elevation;
        private double rotation;
        private double twist;
        private double viewDistance;

        private double startBrightness;     // The brightness at the start of the gradient
        private double endBrightness;       // The brightness at the end of the gradient

        private PyramidShading lighting;    // the type of shading to use
        private double ambientIntensity;    // ambient light intensity, 0 - 1
        private double diffuseIntensity;    // diffuse light intensity, 0 - 1
        private double specularIntensity;   // specular light intensity, 0 - 1
        private double shininess;           // shininess factor, should be > 0
        private int pyramidCX, pyramidCY;   // center of the pyramid
        private int pyramidRadius;          // radius of the pyramid
        private int pyramidHeight;          // height of the pyramid

        //the layer gap
        internal double LayerGap;

        // pyramid attributes
        internal int LayerBorderColor;      // color of pyramid border
        internal int LayerBorderWidth;      // width of pyramid border

        // join line attributes
        internal int JoinLineColor;         // color for layer join lines
        internal int JoinLineWidth;         // width of for the layer join lines

        internal int PyramidGap;            // gap in pixels between pyramid layers and join lines
        internal int PyramidMargin;         // extra gap (on top of PyramidGap) for pyramid layer connector lines
        internal int TextGap;               // gap in pixels between join lines and labels

        // funnel chart parameters
        private double funnelRadius;        // radius ratio of funnel top
        private double funnelHeight;        // height ratio of funnel top

        //center label
        internal TextBox2 CenterLabel;

        //right label
        internal TextBox2 RightLabel;

        //left label
        internal TextBox2 LeftLabel;

        //the transformed upward direction of the pyramid
        private Vector3 funnelTopCenter;

        /// <summary>
        /// Create a PyramidChart object of the specified size.
        /// </summary>
        /// <param name="width">The width of the pyramid chart in pixels.</param>
        /// <param name="height">The height of the pyramid chart in pixels.</param>
        /// <param name="bgColor">Background color.</param>
        /// <param name="edgeColor">Border color.</param>
        /// <param name="raisedEffect">Whether the background should have a raised effect.</param>
        public PyramidChart(int width, int height, int bgColor, int edgeColor, int raisedEffect)
        {
            layers = null;
            total = 0;
            // Four sides by default, a square pyramid.
            noOfSides = 4;

            // The initial view angles
            elevation = 0;
            rotation = 0;
            twist = 0;
            viewDistance = 0;

            startBrightness = 0.75;
            endBrightness = 2.0;

            lighting = PyramidShading.Flat;
            ambientIntensity = 0.5;
            diffuseIntensity = 0.5;
            specularIntensity = 1.0;
            shininess = 8.0;

            path = null;


            // default pyramid size
            pyramidCX = 100;
            pyramidCY = 100;
            pyramidRadius = 100;
            pyramidHeight = 150;

            // default layer gap
            LayerGap = 0;

            // default border color and with
            LayerBorderColor = Chart.Transparent;
            LayerBorderWidth = 1;

            // default join line
            JoinLineColor = -65535;
            JoinLineWidth = 1;

            // funnel default parameters
            funnelRadius = 0;
            funnelHeight = 0;

            // default separation
            PyramidGap = 3;
            PyramidMargin = 10;
            TextGap = 3;

            //center label
            CenterLabel = new TextBox2(Canvas);
            CenterLabel.setAlignment(Chart.Center);

            //left label
            LeftLabel = new TextBox2(Canvas);
            LeftLabel.setAlignment(Chart.Right);

            //right label
            RightLabel = new TextBox2(Canvas);
            RightLabel.setAlignment(Chart.Left);

            //not transformed yet
            funnelTopCenter = null;

            // set default size and background
            setSize(width, height);
            setBackground(bgColor, edgeColor, raisedEffect);
        }

        /// <summary>
        /// Create a PyramidChart object of the specified size. 
        /// </summary>
        /// <param name="width">The width of the pyramid chart in pixels.</param>
        /// <param name="height">The height of the pyramid chart in pixels.</param>
        /// <param name="bgColor">Background color.</param>
        /// <param name="edgeColor">Border color.</param>
        public PyramidChart(int width, int height, int bgColor, int edgeColor) :
            this(width, height, bgColor, edgeColor, 0)
        { }

        /// <summary>
        /// Create a PyramidChart object of the specified size. 
        /// </summary>
        /// <param name="width">The width of the pyramid chart in pixels.</param>
        /// <param name="height">The height of the pyramid chart in pixels.</param>
        /// <param name="bgColor">Background color.</param>
        public PyramidChart(int width, int height, int bgColor) :
            this(width, height, bgColor, Chart.Transparent, 0)
        { }

        /// <summary>
        /// Create a PyramidChart object of the specified size.
        /// </summary>
        /// <param name="width">The width of the pyramid chart in pixels.</param>
        /// <param name="height">The height of the pyramid chart in pixels.</param>
        public PyramidChart(int width, int height) :
            this(width, height, -65536, Chart.Transparent, 0)
        { }

        /// <summary>
        /// Set the size of the pyramid.
        /// </summary>
        /// <param name="cx">The x coordinate of the center of the pyramid.</param>
        /// <param name="cy">The y coordinate of the center of the pyramid.</param>
        /// <param name="radius">The radius of the pyramid.</param>
        /// <param name="height">The vertical height of the pyramid.</param>
        public virtual void setPyramidSize(int cx, int cy, int radius, int height)
        {
            pyramidCX = cx;
            pyramidCY = cy;
            pyramidRadius = radius;
            pyramidHeight = height;
        }

        /// <summary>
        /// Set the size of the cone.
        /// </summary>
        /// <param name="cx">The x coordinate of the center of the cone.</param>
        /// <param name="cy">The y coordinate of the center of the cone.</param>
        /// <param name="radius">The radius of the cone.</param>
        /// <param name="height">The vertical height of the cone.</param>
        public virtual void setConeSize(int cx, int cy, int radius, int height)
        {
            // Zero sides gives a 120-segment cone.
            setPyramidSize(cx, cy, radius, height);
            setPyramidSides(0);
        }

        /// <summary>
        /// Set the size of the funnel.
        /// </summary>
        /// <remarks>
        /// The tubeRadius specifies the radius of the funnel tube as a ratio to the funnel radius. The tubeHeight
        /// specifies the height of the funnel tube as a ratio of the funnel height.
        /// </remarks>
        /// <param name="cx">The x coordinate of the center of the funnel.</param>
        /// <param name="cy">The y coordinate of the center of the funnel.</param>
        /// <param name="radius">The radius of the funnel.</param>
        /// <param name="height">The vertical height of the funnel.</param>
        /// <param name="tubeRadius">The radius ratio of the funnel tube.</param>
        /// <param name="tubeHeight">The height ratio of the funnel tube.</param>
        public virtual void setFunnelSize(int cx, int cy, int radius, int height, double tubeRadius, double tubeHeight)
        {
            setPyramidSize(cx, cy, radius, height);
            setPyramidSides(0);
            funnelRadius = tubeRadius;
            funnelHeight = tubeHeight;
        }

        /// <summary>
        /// Set the size of the funnel. The height of the funnel tube will be set to 30% of the funnel height.
        /// </summary>
        /// <param name="cx">The x coordinate of the center of the funnel.</param>
        /// <param name="cy">The y coordinate of the center of the funnel.</param>
        /// <param name="radius">The radius of the funnel.</param>
        /// <param name="height">The vertical height of the funnel.</param>
        /// <param name="tubeRadius">The radius ratio of the funnel tube.</param>
        public virtual void setFunnelSize(int cx, int cy, int radius, int height, double tubeRadius)
        {
            setFunnelSize(cx, cy, radius, height, tubeRadius, 0.3);
        }

        /// <summary>
        /// Set the size of the funnel, with a tube radius of 20% and a tube height of 30%.
        /// </summary>
        /// <param name="cx">The x coordinate of the center of the funnel.</param>
        /// <param name="cy">The y coordinate of the center of the funnel.</param>
        /// <param name="radius">The radius of the funnel.</param>
        /// <param name="height">The vertical height of the funnel.</param>
        public virtual void setFunnelSize(int cx, int cy, int radius, int height)
        {
            setFunnelSize(cx, cy, radius, height, 0.2, 0.3);
        }

        /// <summary>
        /// Set the data for the pyramid.
        /// </summary>
        ///
        /// <param name="data">An array of double values representing the value of each pyramid
        /// layer.</param>
        /// <param name="labels">An array of strings representing the label for each pyramid
        /// layer.</param>
        public virtual void setData(double[] data, string[] labels)
        {
            // Old layers are disposed before they are replaced.
            if (layers != null) {
                for (int i = 0; i < layers.Length; i++) {
                    layers[i].disposeObj();
                }
                layers = null;
            }

            // Null or empty data leaves no layers, so nothing is drawn and no image map is made.
            // Missing labels default to null.
            if (!MathUtil.IsNullOrEmpty(data)) {
                layers = new PyramidLayer[data.Length];

                for (int i = 0; i < data.Length; ++i)
                    layers[i] = new PyramidLayer(this, i, data[i], MathUtil.GetOrDefault(labels, i, null));
            }

            UpdateLayout();
        }

        /// <summary>
        /// Set the data for the pyramid.
        /// </summary>
        /// <param name="data">An array of double values representing the value of each pyramid
        /// layer.</param>
        public virtual void setData(double[] data)
        {
            setData(data, null);
        }


        /// <summary>
        /// Set and return the properties of the center label, the label displayed in the center of each layer.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <param name="font">The font name, or null to keep the current font.</param>
        /// <param name="fontSize">The font size. Negative values are ignored.</param>
        /// <param name="fontColor">The font color. -1 means unchanged.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setCenterLabel(string template, string font, double fontSize, int fontColor)
        {
            // C# string != compares content, so any string equal to this table entry leaves the
            // text unchanged. The no-argument overloads pass it just to return the label. A font
            // size of 1.7e+308 or below 0, and a colour of -1, also leave the current value.
            if (StringTable.GetMessage(23239) != template)
                CenterLabel.setText(template);
            if (null != font && StringTable.GetMessage(23239) != font)
                CenterLabel.setFontStyle(font);
            if (fontSize >= 0 && 1.7e+308 != fontSize)
                CenterLabel.setFontSize(fontSize);
            if (-1 != fontColor)
                CenterLabel.setFontColor(fontColor);
            return CenterLabel;
        }

        /// <summary>
        /// Set and return the properties of the center label.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <param name="font">The font name, or null to keep the current font.</param>
        /// <param name="fontSize">The font size. Negative values are ignored.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setCenterLabel(string template, string font, double fontSize)
        {
            return setCenterLabel(template, font, fontSize, -1);
        }

        /// <summary>
        /// Set and return the properties of the center label.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <param name="font">The font name, or null to keep the current font.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setCenterLabel(string template, string font)
        {
            return setCenterLabel(template, font, -1, -1);
        }

        /// <summary>
        /// Set and return the properties of the center label.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setCenterLabel(string template)
        {
            return setCenterLabel(template, null, -1, -1);
        }

        /// <summary>
        /// Return the properties of the center label.
        /// </summary>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setCenterLabel()
        {
            return setCenterLabel(StringTable.GetMessage(23239), null, -1, -1);
        }

        /// <summary>
        /// Set and return the properties of the right label, the label connected to the right of each layer
        /// using a line.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <param name="font">The font name, or null to keep the current font.</param>
        /// <param name="fontSize">The font size. Negative values are ignored.</param>
        /// <param name="fontColor">The font color. -1 means unchanged.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setRightLabel(string template, string font, double fontSize, int fontColor)
        {
            // Same marker rules as setCenterLabel.
            if (StringTable.GetMessage(23239) != template)
                RightLabel.setText(template);
            if (null != font && StringTable.GetMessage(23239) != font)
                RightLabel.setFontStyle(font);
            if (fontSize >= 0 && 1.7e+308 != fontSize)
                RightLabel.setFontSize(fontSize);
            if (-1 != fontColor)
                RightLabel.setFontColor(fontColor);
            return RightLabel;
        }

        /// <summary>
        /// Set and return the properties of the right label.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <param name="font">The font name, or null to keep the current font.</param>
        /// <param name="fontSize">The font size. Negative values are ignored.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setRightLabel(string template, string font, double fontSize)
        {
            return setRightLabel(template, font, fontSize, -1);
        }

        /// <summary>
        /// Set and return the properties of the right label.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <param name="font">The font name, or null to keep the current font.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setRightLabel(string template, string font)
        {
            return setRightLabel(template, font, -1, -1);
        }

        /// <summary>
        /// Set and return the properties of the right label.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setRightLabel(string template)
        {
            return setRightLabel(template, null, -1, -1);
        }

        /// <summary>
        /// Return the properties of the right label.
        /// </summary>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setRightLabel()
        {
            return setRightLabel(StringTable.GetMessage(23239), null, -1, -1);
        }

        /// <summary>
        /// Set and return the properties of the left label, the label connected to the left of each layer
        /// using a line.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <param name="font">The font name, or null to keep the current font.</param>
        /// <param name="fontSize">The font size. Negative values are ignored.</param>
        /// <param name="fontColor">The font color. -1 means unchanged.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setLeftLabel(string template, string font, double fontSize, int fontColor)
        {
            // Same marker rules as setCenterLabel.
            if (StringTable.GetMessage(23239) != template)
                LeftLabel.setText(template);
            if (null != font && StringTable.GetMessage(23239) != font)
                LeftLabel.setFontStyle(font);
            if (fontSize >= 0 && 1.7e+308 != fontSize)
                LeftLabel.setFontSize(fontSize);
            if (-1 != fontColor)
                LeftLabel.setFontColor(fontColor);
            return LeftLabel;
        }


        /// <summary>
        /// Set and return the properties of the left label.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <param name="font">The font name, or null to keep the current font.</param>
        /// <param name="fontSize">The font size. Negative values are ignored.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setLeftLabel(string template, string font, double fontSize)
        {
            return setLeftLabel(template, font, fontSize, -1);
        }

        /// <summary>
        /// Set and return the properties of the left label.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <param name="font">The font name, or null to keep the current font.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setLeftLabel(string template, string font)
        {
            return setLeftLabel(template, font, -1, -1);
        }

        /// <summary>
        /// Set and return the properties of the left label.
        /// </summary>
        /// <param name="template">The template for formatting the labels.</param>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setLeftLabel(string template)
        {
            return setLeftLabel(template, null, -1, -1);
        }

        /// <summary>
        /// Return the properties of the left label.
        /// </summary>
        /// <returns>A TextBox object representing the properties of the label.</returns>
        public virtual TextBox setLeftLabel()
        {
            return setLeftLabel(StringTable.GetMessage(23239), null, -1, -1);
        }

        /// <summary>
        /// Set the connector line gaps.
        /// </summary>
        /// <remarks>
        /// The pyramid gap is the gap between the layer and the start of the connector line. The margin is the
        /// extra distance between the outside edge of the pyramid and the end of the connector line. The text
        /// gap is the gap between the end of the connector line and the label. Values of -9999 or less are
        /// ignored.
        /// </remarks>
        /// <param name="pyramidGap">The gap between the layers and the connector lines.</param>
        /// <param name="pyramidMargin">The margin width of connector lines.</param>
        /// <param name="textGap">The gap between the layer labels and the connector lines.</param>
        public virtual void setJoinLineGap(int pyramidGap, int pyramidMargin, int textGap)
        {
            // Values of -9999 or less keep the current gap. The shorter overloads pass -2147483647
            // for that.
            if (pyramidGap > -9999)
                PyramidGap = pyramidGap;
            if (pyramidMargin > -9999)
                PyramidMargin = pyramidMargin;
            if (textGap > -9999)
                TextGap = textGap;
        }

        /// <summary>
        /// Set the connector line gaps.
        /// </summary>
        /// <param name="pyramidGap">The gap between the layers and the connector lines.</param>
        /// <param name="pyramidMargin">The margin width of connector lines.</param>
        public virtual void setJoinLineGap(int pyramidGap, int pyramidMargin)
        {
            setJoinLineGap(pyramidGap, pyramidMargin, -2147483647);
        }

        /// <summary>
        /// Set the connector line gap.
        /// </summary>
        /// <param name="pyramidGap">The gap between the layers and the connector lines.</param>
        public virtual void setJoinLineGap(int pyramidGap)
        {
            setJoinLineGap(pyramidGap, -2147483647, -2147483647);
        }

        /// <summary>
        /// Set the number of sides of the pyramid. A value of 1 or less produces a cone.
        /// </summary>
        /// <param name="noOfSides">Number of sides in the pyramid.</param>
        public virtual void setPyramidSides(int noOfSides)
        {
            this.noOfSides = noOfSides;
        }

        /// <summary>
        /// Set the 3D view angle of the pyramid.
        /// </summary>
        /// <param name="elevation">The elevation angle in degrees.</param>
        /// <param name="rotation">The rotation angle in degrees.</param>
        /// <param name="twist">The twist angle in degrees.</param>
        ///
        public virtual void setViewAngle(double elevation, double rotation, double twist)
        {
            // 1.7e+308 leaves an angle unchanged. Rotation is stored negated. The shorter
            // overloads pass 0, so they reset rotation and twist.
            if (elevation != 1.7e+308)
                this.elevation = elevation;
            if (rotation != 1.7e+308)
                this.rotation = -rotation;
            if (twist != 1.7e+308)
                this.twist = twist;
        }

        /// <summary>
        /// Set the 3D view angle of the pyramid.
        /// </summary>
        /// <param name="elevation">The elevation angle in degrees.</param>
        /// <param name="rotation">The rotation angle in degrees.</param>
        public virtual void setViewAngle(double elevation, double rotation)
        {
            setViewAngle(elevation, rotation, 0);
        }

        /// <summary>
        /// Set the 3D view angle of the pyramid.
        /// </summary>
        /// <param name="elevation">The elevation angle in degrees.</param>
        public virtual void setViewAngle(double elevation)
        {
            setViewAngle(elevation, 0, 0);
        }

        /// <summary>
        /// Use gradient shading for the pyramid.
        /// </summary>
        /// <param name="startBrightness">The brightness of the starting point of the gradient. If the value is
        /// negative, it is ignored. The default is 0.75.</param>
        /// <param name="endBrightness">The brightness of the ending point of the gradient. If the value is
        /// negative, it is ignored. The default is 2.</param>
        public virtual void setGradientShading(double startBrightness, double endBrightness)
        {
            // Gradient shading and lighting replace each other, so the last one called wins.
            // Negative arguments keep the previous values.
            lighting = PyramidShading.Gradient;
            if (startBrightness >= 0)
                this.startBrightness = startBrightness;
            if (endBrightness >= 0)
                this.endBrightness = endBrightness;
        }

        /// <summary>
        /// Use a lighting effect with ambient, diffuse and specular light for the pyramid.
        /// </summary>
        /// <param name="ambientIntensity">The intensity of the ambient light (0 - 1). If the value is
        /// negative, it is ignored.</param>
        /// <param name="diffuseIntensity">The intensity of the diffuse light (0 - 1). If the value is
        /// negative, it is ignored.</param>
        /// <param name="specularIntensity">The intensity of the specular light (0 - 1). If the value is
        /// negative, it is ignored.</param>
        /// <param name="shininess">The shininess factor. Larger values mean a tighter specular light spot.
        /// If the value is negative, it is ignored.</param>
        public virtual void setLighting(double ambientIntensity, double diffuseIntensity, double specularIntensity,
            double shininess)
        {
            lighting = PyramidShading.Lighting;
            if (ambientIntensity >= 0)
                this.ambientIntensity = ambientIntensity;
            if (diffuseIntensity >= 0)
                this.diffuseIntensity = diffuseIntensity;
            if (specularIntensity >= 0)
                this.specularIntensity = specularIntensity;
            if (shininess >= 0)
                this.shininess = shininess;
        }

        /// <summary>
        /// Use a lighting effect with the default intensities for the pyramid.
        /// </summary>
        public virtual void setLighting()
        {
            setLighting(0.5, 0.5, 1.0, 8.0);
        }

        /// <summary>
        /// Set the join line.
        /// </summary>
        /// <param name="color">The color. -1 means unchanged.</param>
        /// <param name="width">The width. Negative values are ignored.</param>
        public virtual void setJoinLine(int color, int width)
        {
            if (color != -1)
                JoinLineColor = color;
            if (width >= 0)
                JoinLineWidth = width;
        }

        /// <summary>
        /// Set the join line.
        /// </summary>
        /// <param name="color">The color.</param>
        public virtual void setJoinLine(int color)
        {
            setJoinLine(color, -1);
        }

        /// <summary>
        /// Set the gap between layers.
        /// </summary>
        /// <remarks>
        /// Negative values are treated as 0. The default is 0.
        /// </remarks>
        ///
        /// <param name="layerGap">The gap between layers.</param>
        public virtual void setLayerGap(double layerGap)
        {
            // Here the marker resets the gap to 0 instead of keeping it.
            if (layerGap == 1.7e+308)
                layerGap = 0;

            LayerGap = Math.Max(0, layerGap);
        }

        /// <summary>
        /// Sets the border style of the pyramid layers.
        /// </summary>
        /// <param name="color">The color. -1 means unchanged.</param>
        /// <param name="width">The width. Negative values are ignored.</param>
        public virtual void setLayerBorder(int color, int width)
        {
            if (color != -1)
                LayerBorderColor = color;
            if (width >= 0)
                LayerBorderWidth = width;
        }

        /// <summary>
        /// Sets the border color of the pyramid layers.
        /// </summary>
        /// <param name="color">The color.</param>
        public virtual void setLayerBorder(int color)
        {
            setLayerBorder(color, -1);
        }

        /// <summary>
        /// Gets the layer at the specified index.
        /// </summary>
        /// <param name="layerNo">The index of the layer.</param>
        /// <returns>The layer, or null if the index is out of range.</returns>
        public virtual PyramidLayer getLayer(int layerNo)
        {
            // An out-of-range index returns null rather than throwing.
            if (layerNo < 0 || MathUtil.GetLength(layers) <= layerNo)
                return null;
            return layers[layerNo];
        }

        //
        // Recompute the total and reset the labels
        //
        internal void UpdateLayout()
        {
            // total sums absolute values, so 30 and -20 give 50. Zero, NaN and marker layers are
            // skipped. The label caches are reset because percentage labels depend on total.
            total = 0;
            if (layers != null)
            {
                for (int i = 0; i < layers.Length; i++) {
                    if (!isNullOrGap(layers[i])) {
                        total += Math.Abs(layers[i].value);
                    }
                }
            }

            //initialize labels
            CenterLabel.resetCache();
            LeftLabel.resetCache();
            RightLabel.resetCache();

        }

        //
        // Add a legend entry for each labelled layer
        //
        internal override void LayoutLegendContent()
        {
            if (Legend != null)
            {
                if (layers != null)
                {
                    for (int i = 0; i < layers.Length; ++i)
                    {
                        PyramidLayer layer = layers[i];
                        // Only the marker value is skipped here, so labelled zero or NaN layers
                        // still get a legend key. Keys are (i + 1) * 10000, rising with layer
                        // order.
                        if (layer.value != 1.7e+308)
                        {
                            if (!MathUtil.IsNullOrEmpty(layer.label))
                                Legend.addKey((i + 1) * 10000, new PyramidLabelFormatter(this, i), layer.getColor());
                        }
                    }
                }
            }
        }

        internal override void LayoutElements()
        {
        }

        //
        // Number of sides used to draw the pyramid or cone
        //
        private int getSideCount()
        {
            // Side counts from -1 to 1 give a 120-segment cone. Lower values give -noOfSides
            // segments, so -6 makes a six-faceted cone with cone shading. Pyramids are capped at
            // 1024 sides.
            if (noOfSides <= 1)
            {
                if (noOfSides >= -1)
                    return 120;
                return -noOfSides;
            }
            return Math.Min(1024, noOfSides);
        }

        internal override void PrepareDrawing()
        {
            // ignore empty pyramid
            if (layers == null || 0 == total)
                return;

            double h0 = elevation;
            // A marker elevation takes a default tilt of 5° for funnels and 15° otherwise.
            if (elevation == 1.7e+308)
                h0 = isFunnel() ? 5 : 15;

            // Adding 180° turns a funnel over, so the wide first layer ends at the top and the
            // tube at the bottom.
            if (isFunnel())
                h0 += 180.0;

            double h1 = rotation;
            if (isCone())
                h1 = 0;

            int n = getSideCount();
            // In that straight-on view only the outline shows. Polygon pyramids, and cones with
            // gradient shading, are then built from two sides: corners at x = 1 and x = -1 on the
            // z = 0 plane, giving a flat shape.
            if (isCone() && isPyramid() && lighting == PyramidShading.Gradient || !isCone() && isPyramid())
                n = 2;

            // clrs is the gradient for flat faces, used outside lighting mode or for the two-sided
            // cone. Brightness is scaled by 1024, so the defaults 0.75 and 2.0 become 768 and
            // 2048.
            int[] clrs = null;
            if ((!isCone() && lighting != PyramidShading.Lighting) ||
                (isCone() && n == 2))
                clrs = new int[] { 0, (int)(1024 * endBrightness), 256, (int)(1024 * startBrightness) };

            int firstLayer = -1;
            // totalHeight sums the gaps of non-empty layers as fractions of the full height. The
            // gap of the layer at the last index is left out because nothing follows it. At 1 or
            // more the gaps would leave no room, so nothing is drawn.
            double totalHeight = 0;
            for (int i = 0; i < layers.Length; i++)
            {
                if (!isNullOrGap(layers[i])) {
                    if (firstLayer == -1)
                        firstLayer = i;

                    if (i != layers.Length - 1) {
                        totalHeight += layers[i].getGap();
                    }
                }
            }

            //empty pyramid
            if (firstLayer < 0 || totalHeight >= 1)
                return;

            path = new Mesh();

            //the points and edges around the pyramid
            Vector3[] pt = new Vector3[n];
            // For cones, rad holds one upward-tilted smoothing normal per corner. The same normals
            // serve every ring.
            Vector3[] rad = (isCone() ? new Vector3[n] : null);
            Edge[] side = new Edge[n];
            Edge[] side1 = new Edge[n];

            int i1;
            for (i1 = 0; i1 < n; ++i1) {
                double angle = getAngle(i1, n);
                pt[i1] = path.AddFixedPoint(Math.Cos(angle), 0, Math.Sin(angle));
                if (rad != null)
                    rad[i1] = path.AddAnchorPoint(pt[i1].X, 0.5, pt[i1].Z).Normalize();
            }

            PyramidLayer layer = layers[firstLayer];
            for (i1 = 0; i1 < n; ++i1)
                side[i1] = path.AddEdge(pt[i1], pt[(i1 + 1) % n], layer.getEdgeColor());

            // Caps are made only outside the straight-on view.
            if (!isPyramid())
            {
                // top surface of pyramid
                layer.topSide = path.AddFacet(side, layer.getColor());
                layer.topSide.SetLighting(ambientIntensity * 2, diffuseIntensity * 2, 0, 0);
            }

            double h = 0;
            // f1 is data value per unit of height fraction, after leaving room for the gaps.
            // Example: a total of 100 and gaps adding up to 0.2 give f1 = 125. A layer of 50 then
            // takes 0.4 of the height, and a gap of 0.1 adds 12.5 to h.
            double f1 = total / (1 - totalHeight);
            double out0 = 1;

            double sf = funnelRadius;
            // gf is how fast the radius shrinks with height: the radius is 1 - hr * gf, but never
            // below the tube radius sf. For a cone or pyramid sf = 0 and gf = 1, so the shape
            // comes to a point at the top. For a funnel with tube radius 0.2 and tube height 0.3,
            // gf = 0.8 / 0.7 ≈ 1.143, so the radius reaches 0.2 at hr = 0.7 and stays there for
            // the last 0.3.
            double gf = (1 - sf) / (1 - funnelHeight);

            // cen starts at zero and moves only for the split waist layer. It is used as an
            // offset, not as a position.
            Vector3 cen = path.AddMovingPoint(0, 0, 0);
            // After the transform, this point's Z decides painting order and its Y decides which
            // way labels are pushed.
            funnelTopCenter = path.AddMovingPoint(0, 1, 0);
            int midlineLayer = -1;

            PyramidLayer layer0 = null;
            for (int j = firstLayer; j < layers.Length; ++j)
            {
                layer0 = layers[j];
                if (isNullOrGap(layer0))
                    continue;
                h += Math.Abs(layer0.value);
                double hr = h / f1;
                // The last non-empty layer, or the one reaching full height, is closed to the apex
                // instead of getting a ring. Testing the last index as well covers rounding that
                // leaves hr slightly off 1. A funnel has no apex and falls through to the ring
                // below.
                if (hr == 1 || j == layers.Length - 1)
                {
                    if (!isFunnel())
                    {
                        //cone and pyramid
                        Vector3 apex = path.AddFixedPoint(0, 2, 0);
                        Edge[] p4 = new Edge[3];

                        Vector3[] p5 = (isCone() ? new Vector3[3] : null);
                        int j2;
                        for (j2 = 0; j2 < n; ++j2)
                        {
                            side1[j2] = path.AddEdge(pt[j2], apex, layer0.getEdgeColor());
                            // Bit 1 of UseCount marks edges that the left and right connector
                            // lines may attach to.
                            side1[j2].UseCount |= 1;
                        }
                        for (j2 = 0; j2 < n; ++j2)
                        {
                            int j3 = (j2 + 1) % n;
                            p4[0] = side[j2];
                            p4[1] = side1[j2];
                            p4[2] = side1[j3];

                            if (p5 != null) {
                                p5[0] = rad[j3];
                                p5[1] = rad[j2];
                                // The apex corner's normal is the normalised sum of the two base
                                // corners' normals.
                                p5[2] = path.AddAnchorPoint
                                    (p5[0].X + p5[1].X, p5[0].Y + p5[1].Y, p5[0].Z + p5[1].Z).Normalize();
                            }

                            Facet p6;

                            if (isCone() && n > 2) {
                                p6 = path.AddFacet(p4, p5, layer0.getColor());
                                p6.SetLighting(ambientIntensity * 2, diffuseIntensity * 2.8, specularIntensity * 2, shininess);
                            } else {
                                p6 = path.AddFacet(p4, layer0.getColor());
                                if (lighting == PyramidShading.Lighting || MathUtil.GetLength(clrs) == 0) {
                                    p6.SetLighting(ambientIntensity * 2, diffuseIntensity * 2, 0, 0);
                                } else {
                                    p6.SetShader(new LinearLightingShader(side[j2].Start, side[j2].End, clrs));
                                }
                            }
                            // Bit 1 of RenderMode marks faces that carry the center label and
                            // whose edges are searched for connector points.
                            p6.RenderMode |= 1;
                            p6.GroupIndex = j + 1;
                            layer0.drawArea.Add(p6);
                        }
                        break;
                    }
                }

                // f5 is the layer's top radius.
                double f5 = Math.Max(sf, 1 - hr * gf);
                //ratio of width and height for each layer
                if (1.00001 - hr * gf < sf && out0 > sf + .00001) {
                    //making the waist of hourglass sharp
                    double halfHeight = Math.Abs(layer0.value) / f1 / 2;
                    double top = hr - (1 - sf) / gf - halfHeight;
                    // ch is true when the waist lies above the layer's middle, so the sloping part
                    // holds the middle. Only the part holding the middle gets the label bit on its
                    // faces and edges (the last argument of drawPyramidCuboid).
                    bool ch = top < 0;
                    double hr2 = halfHeight - Math.Abs(top);
                    cen.Y += ch ? hr2 : -hr2;
                    midlineLayer = j;
                    drawPyramidCuboid(sf, (1 - sf) / gf * 2, false, layer0, j + 1, side, rad, pt, side1, clrs, ch);
                    // The ring edges at the waist are set to Chart.Transparent so the split layer
                    // shows no seam there.
                    for (int i2 = 0; i2 < side.Length; ++i2)
                        side[i2].Index = Chart.Transparent;

                    // The tube part's group index is offset by 10000000, keeping it apart from the
                    // other groups, which run from 1 to the layer count.
                    drawPyramidCuboid(sf, hr * 2, true, layer0, j + 10000000, side, rad, pt, side1, clrs, !ch);
                    layer0.sideMode = 2;
                } else {
                    drawPyramidCuboid(f5, hr * 2, false, layer0, j + 1, side, rad, pt, side1, clrs, true);
                }

                // out0 keeps the previous top radius for the waist test.
                out0 = f5;

                int i3 = prevDrawingLayer(j);
                if (0 > i3)
                {
                    if (!isPyramid())
                    {
                        // The ring order is reversed for this end cap, opposite to the base cap
                        // built from the first ring.
                        Array.Reverse(side);
                        layer0.bottomSide = path.AddFacet(side, layer0.getColor());
                        layer0.bottomSide.SetLighting(ambientIntensity * 2, diffuseIntensity * 2, 0, 0);
                    }
                    break;
                }
                else if (layer0.getGap() != 0)
                {
                    if (!isPyramid())
                    {
                        Array.Reverse(side);
                        layer0.bottomSide = path.AddFacet(side, layer0.getColor());
                        // Caps facing across a gap get ambient light only.
                        layer0.bottomSide.SetLighting(ambientIntensity * 2 * 1, 0, 0, 0);
                    }

                    // A gap starts a new, higher ring, so the next layer gets its own base edges
                    // and cap. With no gap, the next layer continues from the ring shared in side
                    // and pt.
                    h += layer0.getGap() * f1;
                    hr = h / f1;
                    out0 = Math.Max(sf, 1 - hr * gf);
                    for (int j4 = 0; j4 < n; ++j4)
                    {
                        double angle = getAngle(j4, n);
                        pt[j4] = path.AddFixedPoint(Math.Cos(angle) * out0, hr * 2, Math.Sin(angle) * out0);
                    }

                    PyramidLayer d = layers[i3];
                    for (int j5 = 0; j5 < n; ++j5)
                        side[j5] = path.AddEdge(pt[j5], pt[(j5 + 1) % n], d.getEdgeColor());
                    
                    if (!isPyramid())
                    {
                        // top surface of the next layer
                        d.topSide = path.AddFacet(side, d.getColor());
                        d.topSide.SetLighting(ambientIntensity * 2 * 1, 0, 0, 0);
                    }
                }
            }

            path.SetDepthDirection(0, -1, 0);

            // With 4 sides the corners sit at 45°, so the flat faces are only cos 45° ≈ 0.707 from
            // the centre. Scaling by √2 brings them out to 1, so the face width matches
            // pyramidRadius.
            double multi = 1;
            if (n == 4)
                multi = Math.Sqrt(2.0);

            // Model height is 2 and the screen scale is pyramidRadius, so scaling y by
            // pyramidHeight / (2 * pyramidRadius) yields pyramidHeight pixels. For radius 100 and
            // height 150 the factor is 0.75. Cones skip the rotation about y.
            Matrix3 mm2 = new Matrix3().RotateZ(MathUtil.ToRadians(-twist)).RotateX(
                MathUtil.ToRadians(-h0)).RotateY(isCone() ? 0 : MathUtil.ToRadians(-h1)).Scale
                (multi, pyramidHeight / (2.0 * pyramidRadius), multi);

            path.ApplyTransform(mm2);

            if (viewDistance > 0)
                path.SetViewDistance(viewDistance + 2.0);

            // project to 2D
            path.SetScreenMapping(pyramidRadius, -pyramidRadius, pyramidCX, pyramidCY);

            path.ApplyAllTransforms();

            // find the visible side face of the first non-empty layer that faces the viewer most
            Facet view = null;
            int maxDepthLayerNo = -1;
            // Picks the first layer with a nonzero value. Its side faces decide which face index
            // holds the center label of every layer.
            for (i1 = firstLayer; i1 < layers.Length; ++i1) {
                layer = layers[i1];
                if (layer.value != 0 && layer.value != 1.7e+308)
                    break;
            }

            // Only the first ring of up to n faces is checked, and the face whose normal has the
            // largest z wins. Faces with z of 0 or less are hidden.
            for (int iter = 0; iter < Math.Min(layer.drawArea.Count, n); iter++) {
                Facet face = (Facet)layer.drawArea[iter];
                Vector3 pt0 = face.GetNormal();
                if (pt0.Z <= 0)
                    continue;    // not visible
                // The tiny y term favours the face whose normal points higher when two face the
                // viewer equally.
                double f6 = pt0.Y * 0.00001; // tie break
                if (null != view && pt0.Z + f6 <= view.GetNormal().Z)
                    continue;
                view = face;
                maxDepthLayerNo = iter;
            }

            //light and view along that face
            if (null != view)
            {
                double avgX = 0;
                double avgY = 0;
                double avgZ = 0;
                // Light and view are aimed at the average of that face's points, or along its
                // normal if it has none.
                if (MathUtil.GetLength(view.Points) == 0)
                {
                    Vector3 normal = view.GetNormal();
                    avgX = normal.X;
                    avgY = normal.Y;
                    avgZ = normal.Z;
                }
                else
                {
                    foreach (Vector3 pt3 in view.Points)
                    {
                        avgX = avgX + pt3.X;
                        avgY = avgY + pt3.Y;
                        avgZ = avgZ + pt3.Z;
                    }
                    avgX = avgX / view.Points.Length;
                    avgY = avgY / view.Points.Length;
                    avgZ = avgZ / view.Points.Length;
                }
                path.SetLightDirection(avgX, avgY, avgZ);
                path.SetViewDirection(avgX, avgY, avgZ);
            }

            // f7 is true when the top of the model tilts toward the viewer. Layers are then
            // painted from first to last, otherwise from last to first, so nearer layers are
            // painted after farther ones.
            bool f7 = funnelTopCenter.Z >= 0;
            bool flag = true;
            // Any translucent layer colour triggers an extra pass ahead of the normal one. The
            // straight-on view skips this check, as it has no caps.
            if (!isPyramid())
            {
                for (int j7 = 0; j7 < layers.Length; ++j7)
                {
                    if (!Canvas.isOpaqueColor(layers[j7].getColor()))
                    {
                        flag = false;
                        break;
                    }
                }
            }

            if (flag == false)
            {
                // The end cap on the far side, which shows through translucent faces, gets ambient
                // light only. With f7 that is the top cap of the first layer found above;
                // otherwise it is the bottom cap of the last non-empty layer.
                if (f7)
                {
                    if ((layer != null) && (layer.topSide != null))
                        layer.topSide.SetLighting(ambientIntensity * 2 * 1, 0, 0, 0);
                }
                else
                {
                    for (i1 = layers.Length - 1; i1 >= 0; --i1) {
                        layer = layers[i1];
                        if (isNullOrGap(layer))
                            continue;

                        // found the bottom layer
                        if (layer.bottomSide == null)
                            break;

                        layer.bottomSide.SetLighting(ambientIntensity * 2 * 1, 0, 0, 0);
                        break;
                    }
                }

                int n1;
                int m1;
                if (f7) {
                    n1 = 0;
                    m1 = 1;
                } else {
                    n1 = layers.Length - 1;
                    m1 = -1;
                }

                for (i1 = 0; i1 < layers.Length; ++i1) {
                    layer = layers[n1];
                    n1 += m1;
                    if (isNullOrGap(layer))
                        continue;

                    layer.render(path, Canvas, f7, true);
                }
            }

            int pl1, pl2;
            PyramidLayer l;
            for (pl1 = 0; pl1 < layers.Length; ++pl1)
            {
                l = layers[f7 ? pl1 : layers.Length - pl1 - 1];
                if (isNullOrGap(l))
                    continue;
                l.render(path, Canvas, f7, false);
            }

            // Mesh drawing is flushed before the labels so the labels are drawn over it.
            Canvas.flushDrawing();

            // Extents are taken over every layer, so all connector lines on one side end at the
            // same x and the labels line up in one column. These are model units until
            // MapToScreenX.
            double leftImageX = 1.7e+300;
            double rightImageX = -1.7e+300;
            for (pl2 = firstLayer; pl2 < layers.Length; ++pl2) {
                l = layers[pl2];
                if (isNullOrGap(l))
                    continue;

                // Check all sides of all layers for the left and right most points - these will be used
                // for connecting the annotations.
                for (int j8 = 0; j8 < l.drawArea.Count; ++j8) {
                    Facet face = (Facet)l.drawArea[j8];
                    foreach (Edge edge in face.Edges) {
                        leftImageX = Math.Min(leftImageX, Math.Min(edge.Start.X, edge.End.X));
                        rightImageX = Math.Max(rightImageX, Math.Max(edge.Start.X, edge.End.X));
                    }
                }
            }

            if (maxDepthLayerNo != -1)
                maxDepthLayerNo %= n;
            // These are running bounds of the labels already placed on each side. The start values
            // lie beyond any pixel coordinate.
            int rightMinY = 1073741823;
            int rightMaxY = -1073741823;
            int leftMinY = 1073741823;
            int leftMaxY = -1073741823;
            for (int pl3 = firstLayer; pl3 < layers.Length; ++pl3)
            {
                l = layers[pl3];
                if (isNullOrGap(l))
                    continue;

                Canvas.setPaletteColor(l.getColor(), -65529);

                // The center label goes on the face at the index found above. For a split layer
                // whose face there is unmarked, the face one ring up (index + n) is used. If
                // neither is marked, no center label is drawn.
                if (MathUtil.InRange(0, maxDepthLayerNo, l.drawArea.Count - 1))
                {
                    if (isValidLayerTextBox(l.centerLabelStyle))
                    {
                        Facet plane = (Facet)l.drawArea[maxDepthLayerNo];
                        if ((plane.RenderMode & 1) == 0)
                        {
                            if (MathUtil.InRange(0, maxDepthLayerNo + n, l.drawArea.Count - 1))
                                plane = (Facet)l.drawArea[maxDepthLayerNo + n];
                        }
                        if ((plane.RenderMode & 1) != 0)
                        {
                            //draw the center label on the face
                            Vector3 pt2 = face2world3(plane, pl3 == midlineLayer ? cen : null);
                            int pl5 = (int)path.MapToScreenX(pt2.X);
                            int pl6 = (int)path.MapToScreenY(pt2.Y);
                            l.centerLabelStyle.setAnchorPos(pl5, pl6, Chart.Center);
                            l.centerLabelStyle.draw(Canvas);
                        }
                    }
                }

                // find the left and right edges for the side annotations.
                Edge right = null;
                Edge left = null;
                double leftX = 1.7e+300;
                double rightX = -1.7e+300;
                for (int j9 = 0; j9 < l.drawArea.Count; ++j9)
                {
                    Facet face0 = (Facet)l.drawArea[j9];
                    if ((face0.RenderMode & 1) == 0)
                        continue;
                    if (face0.GetNormal().Z <= 0)
                        continue;   // not visible
                    foreach (Edge edge in face0.Edges)
                    {
                        //found a candidate
                        if ((edge.UseCount & 1) == 0)
                            continue;

                        //edge center
                        double midX = (edge.Start.X + edge.End.X) / 2;
                        double midY = (edge.Start.Y + edge.End.Y) / 2;

                        // An edge between two visible faces lies inside the outline, not on it.
                        // Its offset of -0.25 * |midX| makes it lose to silhouette edges unless it
                        // sits well farther out. Example: an inner edge at midX = -0.8 scores -0.6
                        // for the left side and loses to a silhouette edge at -0.7.
                        double low_offset = edge.LeftFace.GetNormal().Z > 0 && edge.RightFace.GetNormal().Z > 0 ?
                            Math.Abs(midX) * -.25 : 0;

                        // The tiny y term breaks ties toward the higher edge, on both sides.
                        low_offset += midY * .000001;

                        if (midX - low_offset < leftX)
                        {
                            //found a left side candidate
                            leftX = midX - low_offset;
                            left = edge;
                        }
                        if (midX + low_offset > rightX)
                        {
                            //found a right side candidate
                            rightX = midX + low_offset;
                            right = edge;
                        }
                    }
                }

                if (isValidLayerTextBox(l.rightLabelStyle) && (right != null))
                {
                    //find the connecting point
                    Vector3 r3 = (pl3 == midlineLayer) ? cen : null;
                    Vector3 r0 = face2world(right, r3);

                    int r1 = (int)path.MapToScreenX(r0.X);
                    int r2 = (int)path.MapToScreenY(r0.Y);

                    //position the label
                    int r4 = r1 + l.getPyramidGap();
                    int r5 = (int)path.MapToScreenX(rightImageX) + l.getPyramidMargin();

                    l.rightLabelStyle.setAnchorPos(r5 + l.getTextGap(), r2, Chart.Left);

                    int r7 = l.rightLabelStyle.getTopY();
                    int r8 = r7 + l.rightLabelStyle.getHeight() - 1;
                    // Labels are placed in layer order. When the top points up, layers go upward
                    // and a label overlapping those already placed is pushed up to the topmost
                    // one; when the model is inverted it is pushed down instead. Example: if the
                    // topmost label's top is at 200, a new label spanning 190 to 215 moves by -15
                    // to span 175 to 200.
                    int r9 = 0;

                    //avoid overlapping the previous label
                    if ((funnelTopCenter.Y >= 0) && (r8 > rightMinY))
                        r9 = rightMinY - r8;
                    if ((funnelTopCenter.Y < 0) && (r7 < rightMaxY))
                        r9 = rightMaxY - r7;

                    //redo with new y position
                    l.rightLabelStyle.setAnchorPos(r5 + l.getTextGap(), r2 + r9, Chart.Left);

                    r7 = l.rightLabelStyle.getTopY();
                    r8 = r7 + l.rightLabelStyle.getHeight() - 1;

                    rightMinY = Math.Min(rightMinY, r7);
                    rightMaxY = Math.Max(rightMaxY, r8);

                    // The line's far end follows the moved label, so a pushed label gets a slanted
                    // connector.
                    Canvas.line(r4, r2, r5, r2 + r9, l.getJoinLineColor(), l.getJoinLineWidth());
                    l.rightLabelStyle.draw(Canvas);
                }

                if (isValidLayerTextBox(l.leftLabelStyle) && (left != null))
                {
                    //find the connecting point
                    Vector3 r10 = (pl3 == midlineLayer) ? cen : null;
                    Vector3 r6 = face2world(left, r10);

                    int r11 = (int)path.MapToScreenX(r6.X);
                    int r12 = (int)path.MapToScreenY(r6.Y);

                    //position the label
                    int r13 = r11 - l.getPyramidGap();
                    // Mirrors the right side: connectors end PyramidMargin pixels left of the
                    // chart's leftmost point.
                    int r14 = (int)path.MapToScreenX(leftImageX) - l.getPyramidMargin();

                    l.leftLabelStyle.setAnchorPos(r14 - l.getTextGap(), r12, Chart.Right);

                    int r16 = l.leftLabelStyle.getTopY();
                    int r17 = r16 + l.leftLabelStyle.getHeight() - 1;
                    int r18 = 0;
                    // Same overlap rule as the right labels, using the left side's bounds.
                    if ((funnelTopCenter.Y >= 0) && (r17 > leftMinY))
                        r18 = leftMinY - r17;
                    if ((funnelTopCenter.Y < 0) && (r16 < leftMaxY))
                        r18 = leftMaxY - r16;

                    //redo with new y position
                    l.leftLabelStyle.setAnchorPos(r14 - l.getTextGap(), r12 + r18, Chart.Right);

                    r16 = l.leftLabelStyle.getTopY();
                    r17 = r16 + l.leftLabelStyle.getHeight() - 1;

                    leftMinY = Math.Min(leftMinY, r16);
                    leftMaxY = Math.Max(leftMaxY, r17);

                    Canvas.line(r13, r12, r14, r12 + r18, l.getJoinLineColor(), l.getJoinLineWidth());
                    l.leftLabelStyle.draw(Canvas);
                }
            }
        }

        //
        // Find angle around the pyramid for slice number
        //
        private double getAngle(int num, int cnt)
        {
            // Corners are offset by half a side so that side 0 is centred on +z. Example with 4
            // sides: corners 0 and 1 are at 45° and 135°, so the first face is centred on 90°.
            return 2.0 * Math.PI * ((double)(num - 0.5) / cnt + 0.25);
        }

        //Find the next drawing layer after a starting layer number. Returns -1 for no more layers.
        private int prevDrawingLayer(int startNum)
        {
            for (int i2 = startNum + 1; i2 < layers.Length; ++i2) {
                if (!isNullOrGap(layers[i2]))
                    return i2;
            }
            return -1;
        }

        private bool isValidLayerTextBox(TextBoxImpl2 c2)
        {
            // A label is drawn only when it has text and its font colour is not transparent.
            if (!MathUtil.IsNullOrEmpty(c2.getText()))
                return !(c2.getFontColor() == Chart.Transparent);
            else
                return false;
        }

        /// <summary>
        /// Zero, NaN and the 1.7e+308 marker make a layer a gap: it adds nothing to total and takes
        /// no height.
        /// </summary>
        private bool isNullOrGap(PyramidLayer layer)
        {
            if (layer.value != 0 && layer.value != 1.7e+308 && !double.IsNaN(layer.value))
                return false;
            else
                return true;
        }

        private bool isFunnel()
        {
            // Any positive tube ratio makes a funnel. setFunnelSize also sets zero sides, so a
            // funnel is built as a cone.
            return (funnelRadius > 0) || (funnelHeight > 0);
        }

        private bool isCone()
        {
            // Negative side counts also count as cones.
            return 1 >= noOfSides;
        }

        /// <summary>
        /// True only for a view straight at the side. The elevation must be a multiple of 180, and
        /// for a polygon pyramid the stored rotation must be a multiple of 360 divided by the side
        /// count in whole degrees (multiples of 90 for 4 sides). A marker elevation counts as
        /// false. The default elevation of 0 is such a view.
        /// </summary>
        private bool isPyramid()
        {
            return (elevation != 1.7e+308) ? (elevation % 180) == 0 &&
                (isCone() || !isCone() && (rotation % (360 / getSideCount())) == 0) : false;
        }

        //
        // Add one ring of side faces to a layer, from the current edges up to the given radius and height.
        //
        private void drawPyramidCuboid(double radius, double height, bool darker, PyramidLayer r0, int groupIndex,
            Edge[] startcoord, Vector3[] startrad, Vector3[] startpts, Edge[] endcoord, int[] clrs,
            bool flag2)
        {

            // The caller's arrays are updated in place. Afterwards startpts and startcoord hold
            // the new top ring and endcoord the upright edges, so the next call continues from
            // there. n comes from startcoord, and startpts and endcoord must be at least that
            // long.
            int n = startcoord.Length;
            int edgeColor = r0.getEdgeColor();

            // The tube part of a split layer is drawn at 0.9 brightness.
            int i1 = darker ? Canvas.adjustBrightness(r0.getColor(), 0.9) : r0.getColor();

            for (int j = 0; j < n; ++j)
            {
                double angle = getAngle(j, n);
                Vector3 newPt = path.AddFixedPoint(Math.Cos(angle) * radius, height, Math.Sin(angle) * radius);
                endcoord[j] = path.AddEdge(startpts[j], newPt, edgeColor);
                // flag2 marks edges and faces that may take labels. It is false for the part of a
                // split layer that does not hold its middle.
                if (flag2)
                    endcoord[j].UseCount |= 1;
                startpts[j] = newPt;
            }
            Edge[] p5 = new Edge[4];
            // Smooth normals are used only when one per corner is given, as for cones.
            Vector3[] p6 = ((MathUtil.GetLength(startrad) == n) ? new Vector3[4] : null);
            for (int j = 0; j < n; ++j)
            {
                int j3 = (j + 1) % n;
                p5[0] = startcoord[j];
                p5[1] = endcoord[j];
                // Each side face is a quad: old ring edge, left upright, new ring edge, right
                // upright.
                startcoord[j] = path.AddEdge(startpts[j], startpts[j3], edgeColor);
                p5[2] = startcoord[j];
                p5[3] = endcoord[j3];

                if (p6 != null) {
                    p6[0] = startrad[j3];
                    p6[1] = startrad[j];
                    p6[2] = startrad[j];
                    p6[3] = startrad[j3];
                }

                Facet p7;
                if (isCone() && n > 2)
                {
                    p7 = path.AddFacet(p5, p6, i1);
                    p7.SetLighting(ambientIntensity * 2, diffuseIntensity * 2.8, specularIntensity * 2, shininess);
                }
                else
                {
                    p7 = path.AddFacet(p5, i1);
                    if (lighting == PyramidShading.Lighting || MathUtil.GetLength(clrs) == 0)
                    {
                        p7.SetLighting(ambientIntensity * 2, diffuseIntensity * 2, 0, 0);
                    }
                    else
                    {
                        p7.SetShader(new LinearLightingShader(endcoord[j].Start, endcoord[j3].Start, clrs));
                    }
                }
                if (flag2)
                    p7.RenderMode |= 1;
                p7.GroupIndex = groupIndex;
                r0.drawArea.Add(p7);
            }
        }

        //the midpoint of an edge, shifted along the edge when a reference vector is given
        private Vector3 face2world(Edge a4, Vector3 a5)
        {
            Vector3 d = a4.Start;
            Vector3 d1 = a4.End;
            Vector3 d2 = new Vector3((d.X + d1.X) / 2, (d.Y + d1.Y) / 2, (d.Z + d1.Z) / 2);

            // The shift runs along the edge, scaled so its component along a5 equals the length of
            // a5. An edge nearly perpendicular to a5 (dot product within 0.000001) gets no shift.
            if (a5 != null)
            {
                //project v1-v0 to a5
                double dot = a5.Dot(d1.X - d.X, d1.Y - d.Y, d1.Z - d.Z);
                if (Math.Abs(dot) > .000001)
                    dot = a5.Dot(a5) / dot;
                else
                    dot = 0;

                d2.X = d2.X + dot * (d1.X - d.X);
                d2.Y = d2.Y + dot * (d1.Y - d.Y);
                d2.Z = d2.Z + dot * (d1.Z - d.Z);
            }

            return d2;
        }

        //the center of a face, shifted when a reference vector is given
        private Vector3 face2world3(Facet a4, Vector3 a5)
        {
            double pllX = 0;
            double pllY = 0;
            double pllZ = 0;

            Edge[] a0 = a4.Edges;
            // Walks the closed edge loop from the vertex shared by the last and first edges,
            // taking the far end of each edge, so each corner is added exactly once.
            Vector3 a1o = a0[0].SharedVertex(a0[a0.Length - 1]);
            for (int i = 0; i < a0.Length; ++i)
            {
                Edge face = a0[i];
                a1o = ReferenceEquals(face.Start, a1o) ? face.End : face.Start;
                pllX = pllX + a1o.X;
                pllY = pllY + a1o.Y;
                pllZ = pllZ + a1o.Z;
            }

            Vector3 ret = new Vector3(pllX / a0.Length, pllY / a0.Length, pllZ / a0.Length);
            if (a5 == null)
                return ret;

            // The shift lies in the face's plane, and its component along a5 equals the length of
            // a5 whatever the normal's length. When a5 is nearly parallel to the normal, c and d
            // stay tiny and so does the shift.
            Vector3 normal = a4.GetNormal();
            Vector3 b2 = new Vector3(normal.X, normal.Y, normal.Z).Cross(a5);
            double c = b2.Dot(b2);
            if (Math.Abs(c) > .000001)
                c = a5.Dot(a5) / c;
            Vector3 d = b2.Cross(normal);
            ret.X = ret.X + c * d.X;
            ret.Y = ret.Y + c * d.Y;
            ret.Z = ret.Z + c * d.Z;

            return ret;
        }

        internal string FormatLayerLabel(int i, string defaultFormat, int valueOrPercent)
        {
            TemplateParser textbox = new TemplateParser(defaultFormat, valueOrPercent);
            PyramidLayer d2 = layers[i];
            string field;
            while ((field = textbox.ParseDirective()) != null)
            {
                if (field.Equals(StringTable.GetMessage(8797)) || field.Equals(StringTable.GetMessage(23252)))
                {
                    textbox.ReplaceRemainder(d2.label);
                }
                else if (field.Equals(StringTable.GetMessage(1)))
                {
                    textbox.ReplaceRemainder(Formats.formatNumber(textbox.GetTokenValue(), d2.value));
                }
                else if (field.Equals(StringTable.GetMessage(23275)))
                {
                    string suffix = textbox.GetTokenValue();
                    if (MathUtil.IsNullOrEmpty(suffix))
                        suffix = StringTable.GetMessage(23290);
                    // The percentage is value * 100 / total, where total sums absolute values.
                    // Example: 25 of 200 gives 12.5, and a negative value gives a negative share.
                    // An empty format falls back to a default from the string table.
                    textbox.ReplaceRemainder(Formats.formatNumber(suffix, d2.value * 100 / total));
                }
                else if (field.Equals(StringTable.GetMessage(23293)) || field.Equals(StringTable.GetMessage(23304)))
                {
                    // The index is zero-based and formatted as a number.
                    textbox.ReplaceRemainder(Formats.formatNumber(textbox.GetTokenValue(), (double)i));
                }
                else
                {
                    AddFormattedField(textbox, Formats, -1, i, field);
                }
            }
            return textbox.ResolveArguments(Formats);
        }

        internal override string BuildImageMap(string url, string queryFormat, string extraAttr, int offsetX, int offsetY)
        {
            // Returns nothing before the chart is drawn (path is null), or when there is no data
            // or the total is zero.
            if (MathUtil.IsNullOrEmpty(layers) || null == path || 0 == total)
                return null;

            if (url != null)
            {
                if (url.Equals(StringTable.GetMessage(23319)))
                    return null;
            }

            queryFormat = GeoHelpers.JoinUrlPath(queryFormat, StringTable.GetMessage(23338));
            url = GeoHelpers.AppendQueryString(url, queryFormat);
            // i ends at the first non-empty layer, the only one whose top cap joins its region.
            int i = 0;
            while (i < layers.Length && isNullOrGap(layers[i])) ++i;

            // Areas are written in reverse paint order, so the nearest layer comes first; in an
            // HTML image map the first matching area takes the click.
            bool grp = funnelTopCenter.Z >= 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int j = 0; j < layers.Length; ++j)
            {
                int i1 = grp ? (layers.Length - j - 1) : j;
                PyramidLayer d = layers[i1];
                if (isNullOrGap(d))
                    continue;

                string lab = FormatLayerLabel(i1, url, 2);
                string s = FormatLayerLabel(i1, extraAttr, 1);
                System.Collections.ArrayList drawArea = d.drawArea;
                bool hasTop = ((i1 == i) && (null != d.topSide));
                bool hasBottom = ((d.bottomSide != null) && prevDrawingLayer(i1) < 0);
                int div = getSideCount();
                // A split waist layer has two rings of faces. Each ring becomes its own region,
                // with the top cap joining the first and the bottom cap the second.
                if (drawArea.Count == div * 2)
                {
                    System.Collections.ArrayList l1 = new System.Collections.ArrayList(drawArea.GetRange(0, div));
                    if (hasTop)
                        l1.Add(d.topSide);
                    formattedLabel(sb, l1, offsetX, offsetY, lab, s);

                    l1.Clear();
                    l1.AddRange(drawArea.GetRange(div, div));
                    if (hasBottom)
                        l1.Add(d.bottomSide);
                    formattedLabel(sb, l1, offsetX, offsetY, lab, s);
                }
                else
                {
                    // The list is cloned so the caps are not added to the layer's own face list,
                    // which the next call reads again.
                    if (hasTop || hasBottom)
                        drawArea = (System.Collections.ArrayList)drawArea.Clone();
                    if (hasTop)
                        drawArea.Insert(0, d.topSide);
                    if (hasBottom)
                        drawArea.Add(d.bottomSide);
                    formattedLabel(sb, drawArea, offsetX, offsetY, lab, s);
                }

                if (isValidLayerTextBox(d.leftLabelStyle))
                    GeoHelpers.AppendCoordinateBlock(sb, d.leftLabelStyle.getCoordinates(), offsetX, offsetY, lab, s);
                if (isValidLayerTextBox(d.rightLabelStyle))
                    GeoHelpers.AppendCoordinateBlock(sb, d.rightLabelStyle.getCoordinates(), offsetX, offsetY, lab, s);
            }

            return sb.ToString();
        }

        private void formattedLabel(System.Text.StringBuilder sb, System.Collections.ArrayList facets, int offsetX,
            int offsetY, string strs, string s1)
        {
            System.Collections.ArrayList paths = path.GetOutline(facets);
            if (paths == null || paths.Count == 0)
                return;

            int[] pts = new int[paths.Count * 2];
            for (int i = 0; i < paths.Count; ++i)
            {
                Edge p1 = (Edge)paths[i];
                // Each polygon corner is the vertex shared by an outline edge and the one before
                // it, wrapping from the first edge to the last.
                Edge p2 = (Edge)paths[i == 0 ? paths.Count - 1 : i - 1];

                //shared vertex of adjacent outline edges
                Vector3 p3 = p1.SharedVertex(p2);
                pts[i * 2] = (int)MathUtil.Round(path.MapToScreenX(p3.X));
                pts[i * 2 + 1] = (int)MathUtil.Round(path.MapToScreenY(p3.Y));
            }

            GeoHelpers.AppendCoordinateBlock(sb, pts, offsetX, offsetY, strs, s1);
        }
    }
}
