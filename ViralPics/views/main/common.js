// Shared by the main window's views. window.external is frmMain.
function ext() { return window.external; }

// The toolbar of a page's screens; frmMain wires showphotos, queuedphotos and showsettings itself.
function toolbar() {
    document.write(
        '<div class="toolbar">' +
        '<button id="showphotos">Photos</button> <button id="queuedphotos">Queue</button> ' +
        '<button id="showsettings">Settings</button> ' +
        '<button onclick="ext().SearchFlickr()">Search Flickr</button> <button onclick="ext().FindTop()">Find Top</button> ' +
        '<button onclick="ext().DoRefresh()">Refresh</button> <button onclick="ext().BulkImport()">Import Photos</button> ' +
        '<button onclick="ext().ShowurlWin()">Post by URL</button> <button onclick="ext().ShowErrorList(1)">Errors</button> ' +
        '<button onclick="ext().ClearHistory()">Clear History</button> <button onclick="ext().DelPage()">Delete Page</button>' +
        '</div><div id="status"></div>');
}

function ShowStatus(text) { document.getElementById('status').innerHTML = text; }

function DelPhoto(id) {
    if (id === undefined) { document.getElementById('videolist').innerHTML = ''; return; }
    var row = document.getElementById('row' + id);
    if (row) row.parentNode.removeChild(row);
}

function MarkScheduled(id) {
    var row = document.getElementById('row' + id);
    if (row) row.className += ' posted';
}

// Title and description edits go back to the database when the field loses focus.
function makeEditable() {
    var all = document.getElementsByTagName('div');
    for (var i = 0; i < all.length; i++) {
        var el = all[i], id = el.getAttribute('photoid');
        if (!id) continue;
        el.contentEditable = true;
        el.onblur = (function (el, id) {
            return function () {
                if (el.className == 'title') ext().ChangePhotoTitle(parseInt(id, 10), el.innerText);
                else ext().ChangePhotoDescription(parseInt(id, 10), el.innerText);
            };
        })(el, id);
    }
}

function showmore(id) { document.getElementById('desc' + id).style.height = 'auto'; document.getElementById('sh' + id).style.display = 'none'; document.getElementById('hd' + id).style.display = ''; }
function hidemore(id) { document.getElementById('desc' + id).style.height = '4em'; document.getElementById('hd' + id).style.display = 'none'; document.getElementById('sh' + id).style.display = ''; }

// Keywords and Flickr users of the settings page: one <li> each, removed by its cross.
function addItem(listId, text) {
    if (!text) return;
    var li = document.createElement('li');
    li.innerHTML = text.replace(/</g, '&lt;') + '<span onclick="this.parentNode.parentNode.removeChild(this.parentNode)">✖</span>';
    document.getElementById(listId).appendChild(li);
}
function AddKeywords(s) { addItem('keywordlist', s); }
function AddChannels(s) { addItem('userlist', s); }
