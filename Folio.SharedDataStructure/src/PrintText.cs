using System.Drawing;

namespace Folio.SharedDataStructure
{

    /// <summary>
    /// Print Text Json Response
    /// </summary>
    public class PrintText
    {

        /// <summary>
        /// Pritn Text Graphic X.
        /// </summary>
        public float print_Text_X { get; set; }

        /// <summary>
        /// Print Text Graphic Y.
        /// </summary>
        public float print_Text_Y { get; set; }

        /// <summary>
        /// Print Text Graphic Width.
        /// </summary>
        public float print_Text_Width { get; set; }

        /// <summary>
        /// Print Text Graphic Height.
        /// </summary>
        public float print_Text_Height { get; set; }


        /// <summary>
        /// Print Content.
        /// </summary>
        public string print_Content { get; set; }

        /// <summary>
        /// Print Image.
        /// </summary>
        public object print_Image { get; set; }


        /// <summary>
        /// Print Image Width.
        /// </summary>
        public int print_Image_Width { get; set; }

        /// <summary>
        /// Print Image Height.
        /// </summary>
        public int print_Image_Height { get; set; }



    }
}
