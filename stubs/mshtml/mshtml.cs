// Stand-in for the mshtml interop assembly (Internet Explorer's DOM), which only Windows has: the
// few interfaces frmMain casts the WebBrowser's DOM objects to, so the program compiles. On
// Windows the real assembly is referenced instead; Mono's WebBrowser has no DOM to hand out.
namespace mshtml
{
    public interface IHTMLElement
    {
        string innerHTML { get; set; }
    }

    public interface IHTMLDOMNode
    {
        IHTMLDOMNode parentNode { get; }
        IHTMLDOMNode removeChild(IHTMLDOMNode oldChild);
    }

    public interface HTMLDocument
    {
        IHTMLElement getElementById(string v);
    }

    public interface HTMLInputElement
    {
        bool @checked { get; set; }
        string innerHTML { get; set; }
    }
}
