/* Shared script of Html/FileManage/index.html (file manager tab) and Html/FileSearch/index.html
   (structure file search panel). Local work folders and files come through the registered object
   FileManageJs (JsObject.FileManageObject / FileSearchObject); cloud files come from the
   /PCService/FolderFilePC/* APIs, called with the headers and base URL handed in by window.setToken.
   Functions on window are the ones the C# side calls (MainWindow.FileManagerPages, .CanvasContextMenuActions, .MainTabs, .CanvasInput, JsObject/*). */
(function () {
    'use strict';
    var search = document.body.getAttribute('data-page') === 'search';
    var PAGE = 50; // MainWindow.GetLocalFolderFileList asks for 50 files per folder request
    var S = { view: 'local', headers: null, base: '', lang: 'en-us', smiles: '', pic: '', tip: false,
        folders: [], files: {}, opened: {}, append: {}, hasMore: {}, cloud: [], cloudPage: 1, cloudMore: false, cloudTotal: null };
    var T = {
        'en-us': { local: 'Local files', cloud: 'Cloud files', name: 'File name', tag: 'Tag', find: 'Search', all: 'All files',
            pick: 'Use the selected structure', addFolder: 'Add work folder', backupAll: 'Back up all', more: 'More', empty: 'No files',
            tip: 'Your work folders have not been backed up for a while.', later: 'Remind me later', open: 'Open', rename: 'Rename',
            mark: 'Tags', del: 'Delete', position: 'Show in folder', backup: 'Back up to cloud', download: 'Download',
            needLogin: 'Log in to see your cloud files.', login: 'Log in', register: 'Register', learn: 'Learn more',
            total: '{0} files', fail: 'Request failed', downloading: 'Downloading…', downloaded: 'Downloaded', downFail: 'Download failed',
            backing: 'Backing up…', backed: 'Backed up', backFail: 'Backup failed', netFail: 'Network error' },
        'zh-cn': { local: '本地文件', cloud: '云端文件', name: '文件名', tag: '标签', find: '搜索', all: '全部文件',
            pick: '使用画板中选中的结构', addFolder: '添加工作区', backupAll: '一键备份', more: '加载更多', empty: '没有文件',
            tip: '工作区文件已较长时间未备份。', later: '稍后提醒', open: '打开', rename: '重命名',
            mark: '标签', del: '删除', position: '打开所在文件夹', backup: '备份到云端', download: '下载',
            needLogin: '登录后可查看云端文件。', login: '登录', register: '注册', learn: '了解更多',
            total: '共 {0} 个文件', fail: '请求失败', downloading: '下载中…', downloaded: '下载完成', downFail: '下载失败',
            backing: '备份中…', backed: '备份完成', backFail: '备份失败', netFail: '网络错误' }
    };
    var LOCAL_MENU = [['open', 'localEditFile'], ['rename', 'localReName'], ['mark', 'localMark'], ['del', 'localDelete'],
        ['position', 'localPosition'], ['backup', 'localFileBackup']];
    var CLOUD_MENU = [['download', 'cloudDownload'], ['rename', 'cloudReName'], ['mark', 'cloudMark'], ['del', 'cloudDelete']];
    // setCloudDownloadState: -1 cancelled, 1 started, 2 done, 3 failed (MainWindow.ConfirmDownload)
    var DOWN = { '1': 'downloading', '2': 'downloaded', '3': 'downFail' };
    // setBackUpState: the FileBackUpState names MainWindow.FileManagerPages uses, or their numbers in 001 Enums
    var BACKUP = { handle: 'backing', doing: 'backing', '1': 'backing', success: 'backed', '2': 'backed',
        error: 'backFail', fail: 'backFail', '3': 'backFail', warn: 'netFail' };

    function $(id) { return document.getElementById(id); }
    function t(k) { return (T[S.lang] || T['en-us'])[k] || T['en-us'][k] || k; }
    function unb64(s) { try { return s ? decodeURIComponent(escape(atob(s))) : ''; } catch (e) { return ''; } }
    function parse(s, d) { try { return s ? JSON.parse(s) : d; } catch (e) { return d; } }
    function esc(s) { return String(s == null ? '' : s).replace(/[&<>"']/g, function (c) { return '&#' + c.charCodeAt(0) + ';'; }); }
    function fileUrl(p) { return p ? 'file:///' + encodeURI(p.replace(/\\/g, '/')) : ''; }

    // Calls a method of the registered object; CefSharp may expose C# names camel-cased.
    function native(name) {
        var o = window.FileManageJs, args = [].slice.call(arguments, 1);
        var f = o && (o[name] || o[name.charAt(0).toLowerCase() + name.slice(1)]);
        return typeof f === 'function' ? f.apply(o, args) : undefined;
    }

    function criteria(createTime) {
        return { Smiles: S.smiles, FileName: $('name').value.trim(), FileTag: $('tag').value.trim(), CreateTime: createTime || '' };
    }
    function folder(id) { return S.folders.filter(function (f) { return f.Id == id; })[0]; }
    function item(k) {
        var p = k.split(':');
        return p[0] === 'c' ? S.cloud[p[1]] : (S.files[p[1]] || [])[p[2]];
    }
    function load() {
        hideMenu();
        var tools = $('tools');
        if (tools) tools.style.display = S.view === 'local' ? '' : 'none';
        renderTip();
        [].forEach.call(document.querySelectorAll('[data-v]'), function (e) { e.className = e.getAttribute('data-v') === S.view ? 'on' : ''; });
        if (S.view === 'local') native('getLocalFolderList', JSON.stringify(criteria()));
        else loadCloud(1);
    }

    /* ---- local work folders ---- */
    function requestFiles(f, createTime) {
        S.append[f.Id] = !!createTime;
        native('getLocalFolderFileList', JSON.stringify(criteria(createTime)), JSON.stringify(f));
    }
    function row(k, x, cloud) {
        var name = cloud ? x.fileName : x.Name, ext = cloud ? x.fileExtension : x.FileExt;
        var when = cloud ? (x.modifyTime || x.createTime) : (x.CreateTime || '').slice(0, 19);
        var tags = cloud ? (x.marksArray || []) : (x.Tags || []).map(function (m) { return m.MarkContent; });
        var pic = cloud ? '' : fileUrl(x.PicPath);
        return '<div class="file" data-k="' + k + '">' + (pic ? '<img src="' + esc(pic) + '">' : '<span class="noimg"></span>') +
            '<div>' + esc(name) + ' <small>' + esc(ext) + ' ' + esc(when) + '</small>' +
            '<span class="state" id="st-' + (cloud ? 'c-' + x.id : 'l-' + x.Id) + '"></span>' +
            '<div class="tags">' + tags.map(esc).join(', ') + '</div></div></div>';
    }
    function renderFolder(id) {
        var f = folder(id), el = $('f' + id);
        if (!f || !el) return;
        var h = '<div class="head" data-act="toggle" data-id="' + id + '">' + (S.opened[id] ? '▾ ' : '▸ ') + esc(f.Name) +
            ' <span class="num">(' + f.Num + ')</span></div>';
        if (S.opened[id]) {
            h += (S.files[id] || []).map(function (x, i) { return row('l:' + id + ':' + i, x, false); }).join('');
            if (S.hasMore[id]) h += '<a data-act="more" data-id="' + id + '">' + t('more') + '</a>';
        }
        el.innerHTML = h;
    }
    function renderLocal() {
        if (S.view !== 'local') return;
        $('list').innerHTML = S.folders.map(function (f) { return '<div id="f' + f.Id + '"></div>'; }).join('') ||
            '<p class="empty">' + t('empty') + '</p>';
        S.folders.forEach(function (f) { renderFolder(f.Id); });
    }
    window.setFolderList = function (data) {
        S.folders = parse(unb64(data), []) || [];
        S.files = {};
        var c = criteria(), filtered = c.Smiles || c.FileName || c.FileTag;
        renderLocal();
        S.folders.forEach(function (f) { if (S.opened[f.Id] || (filtered && f.Num > 0)) requestFiles(f); });
    };
    window.setFolderFile = function (data, folderData) {
        var list = parse(unb64(data), []) || [], f = parse(unb64(folderData), {}) || {}, id = f.Id;
        var old = S.append[id] ? (S.files[id] || []) : [];
        var added = list.filter(function (x) { return !old.some(function (o) { return o.Id === x.Id; }); });
        S.files[id] = old.concat(added);
        S.hasMore[id] = list.length === PAGE && added.length > 0;
        S.append[id] = false;
        S.opened[id] = true;
        renderFolder(id);
    };
    window.setFolderFileCount = function (data) {
        var f = parse(unb64(data), null), mine = f && folder(f.Id);
        if (mine) { mine.Num = f.Num; renderFolder(f.Id); }
    };
    window.nativeRefreshAllFile = function () { if (S.view === 'local') load(); };
    window.refreshManageLocalData = function () { S.view = 'local'; load(); };
    window.refreshManageCloudData = function () { S.view = 'cloud'; load(); };

    /* ---- backup reminder (file manager only) ---- */
    function renderTip() {
        var el = $('tip');
        if (!el) return;
        el.style.display = S.tip && S.view === 'local' ? '' : 'none';
        el.innerHTML = esc(t('tip')) + ' <a data-act="localFileListBackup">' + t('backupAll') + '</a> <a data-act="later">' + t('later') + '</a>';
    }
    window.showBackUpTip = function (state) { S.tip = state == 1; renderTip(); };
    window.hideBackUpTip = function () { S.tip = false; renderTip(); };

    /* ---- state of one row: cloud download (data = cloud item JSON) or local backup (file JSON) ---- */
    function showState(data, text) {
        var x = parse(data, {}) || {}, el = x.id != null ? $('st-c-' + x.id) : $('st-l-' + x.Id);
        if (el) el.textContent = text || '';
    }
    window.setCloudDownloadState = function (state, data) { showState(data, DOWN[state] ? t(DOWN[state]) : ''); };
    window.setBackUpState = function (data, state, message) {
        var k = BACKUP[String(state).toLowerCase()];
        native('updateFileBackUping', k === 'backing');
        showState(data, message || (k ? t(k) : ''));
    };

    /* ---- cloud files ---- */
    function loggedIn() { return !!(S.headers && S.headers.token && S.headers.token !== '-'); }
    function api(path, body, done) {
        var r = new XMLHttpRequest();
        r.open(body === undefined ? 'GET' : 'POST', S.base + '/PCService/FolderFilePC/' + path);
        for (var h in S.headers) { try { r.setRequestHeader(h, S.headers[h]); } catch (e) { } }
        if (body !== undefined) r.setRequestHeader('Content-Type', 'application/json');
        r.onload = function () {
            var j = parse(r.responseText, {}) || {}, code = j.code != null ? j.code : j.Code;
            if (r.status === 200 && code === 200) done(j.data !== undefined ? j.data : j.Data);
            else native('showMessage', j.message || j.Message || t('fail'));
        };
        r.onerror = function () { native('showMessage', t('fail')); };
        r.send(body === undefined ? null : JSON.stringify(body));
    }
    function loadCloud(page) {
        if (!loggedIn()) { S.cloud = []; return renderCloud(); }
        var c = criteria();
        S.cloudPage = page;
        api('List', { FileName: c.FileName, Marks: c.FileTag, Smiles: c.Smiles, PageIndex: page, PageSize: PAGE }, function (d) {
            var list = Array.isArray(d) ? d : (d && (d.list || d.List)) || [];
            S.cloud = page > 1 ? S.cloud.concat(list) : list;
            S.cloudMore = list.length === PAGE;
            renderCloud();
        });
        if (page === 1) api('GetFileCount', undefined, function (n) { S.cloudTotal = n; renderCloud(); });
    }
    function renderCloud() {
        if (S.view !== 'cloud') return;
        var h;
        if (!loggedIn()) {
            h = '<p>' + t('needLogin') + '</p><button data-act="pcLogin">' + t('login') + '</button> <button data-act="register">' +
                t('register') + '</button> <a data-act="docMore">' + t('learn') + '</a>';
        } else {
            h = (typeof S.cloudTotal === 'number' ? '<p class="num">' + t('total').replace('{0}', S.cloudTotal) + '</p>' : '') +
                (S.cloud.map(function (x, i) { return row('c:' + i, x, true); }).join('') || '<p class="empty">' + t('empty') + '</p>') +
                (S.cloudMore ? '<a data-act="cloudMore">' + t('more') + '</a>' : '');
        }
        $('list').innerHTML = h;
    }
    window.setToken = function (headers, base) {
        S.headers = parse(headers, null);
        S.base = (base || '').replace(/\/$/, '');
        if (!S.langAsked) { S.langAsked = true; native('setLanguage'); }
        if (S.view === 'cloud') loadCloud(1);
    };
    window.ReNameCloudFile = function (data) { api('Rename', parse(data, {}), function () { loadCloud(1); }); };
    window.saveCloudMark = function (itemData, marksData) {
        var x = parse(unb64(itemData), {}) || {}, marks = parse(unb64(marksData), []) || [];
        var kept = marks.filter(function (m) { return m.MarkKeepStatus !== 'Deleted'; }).map(function (m) { return m.MarkContent; });
        api('SetMarksList', { Id: x.id, Marks: kept }, function () { loadCloud(1); });
    };
    window.deleteCloudFile = function (id) { api('Delete', { Id: id }, function () { loadCloud(1); }); };

    /* ---- file search panel ---- */
    function renderSelection() {
        var pic = $('pic');
        if (!pic) return;
        pic.style.display = S.pic ? '' : 'none';
        if (S.pic) pic.src = fileUrl(S.pic);
        $('smiles').textContent = S.smiles;
    }
    // tabIndex 3 = local, 4 = cloud, 0 = keep the view (selection follow); search false = only show it
    window.updateSelectAndSearch = function (smiles, pic, tabIndex, doSearch) {
        S.smiles = unb64(smiles);
        S.pic = unb64(pic);
        if (tabIndex == 3) S.view = 'local';
        if (tabIndex == 4) S.view = 'cloud';
        renderSelection();
        if (doSearch) load();
    };
    // 1 = all local files, 2 = all cloud files
    window.jsGoBackAllFile = function (type) {
        S.smiles = '';
        S.pic = '';
        S.view = type == 2 ? 'cloud' : 'local';
        renderSelection();
        load();
    };

    /* ---- page context menu, language, events ---- */
    function hideMenu() { $('menu').style.display = 'none'; }
    window.hideContextMenu = hideMenu;
    function showMenu(k, x, y) {
        var m = $('menu');
        m.innerHTML = (k.charAt(0) === 'c' ? CLOUD_MENU : LOCAL_MENU).map(function (a) {
            return '<div data-act="run" data-fn="' + a[1] + '" data-k="' + k + '">' + t(a[0]) + '</div>';
        }).join('');
        m.style.left = x + 'px';
        m.style.top = y + 'px';
        m.style.display = 'block';
        native('hideNativeContextMenu');
    }
    function run(fn, k) {
        var x = item(k);
        hideMenu();
        if (!x) return;
        if (fn === 'localFileBackup') native(fn, JSON.stringify(x), JSON.stringify(folder(x.FolderId) || {}));
        else native(fn, JSON.stringify(x));
    }
    window.getLanguage = function (code) {
        S.lang = String(code || '').toLowerCase();
        [].forEach.call(document.querySelectorAll('[data-t]'), function (e) { e.textContent = t(e.getAttribute('data-t')); });
        $('name').placeholder = t('name');
        $('tag').placeholder = t('tag');
        renderTip();
        if (S.view === 'local') renderLocal(); else renderCloud();
    };

    document.addEventListener('click', function (e) {
        var el = e.target.closest('[data-act]'), act = el && el.getAttribute('data-act');
        if (!el || act !== 'run') hideMenu();
        if (!el) return;
        var id = el.getAttribute('data-id');
        if (act === 'toggle') {
            S.opened[id] = !S.opened[id];
            if (S.opened[id]) { requestFiles(folder(id)); native('GetLocalFolderFileCount', Number(id)); } else renderFolder(id);
        } else if (act === 'more') {
            var files = S.files[id] || [];
            requestFiles(folder(id), files.length ? files[files.length - 1].CreateTime : '');
        } else if (act === 'cloudMore') loadCloud(S.cloudPage + 1);
        else if (act === 'run') run(el.getAttribute('data-fn'), el.getAttribute('data-k'));
        else if (act === 'find') load();
        else if (act === 'tab') { S.view = el.getAttribute('data-v'); load(); }
        else if (act === 'all') window.jsGoBackAllFile(S.view === 'cloud' ? 2 : 1);
        else if (act === 'later') { native('SetPrevBackupDatetime'); window.hideBackUpTip(); }
        else native(act); // pcLogin, register, docMore, addLocalFolder, localFileListBackup
    });
    document.addEventListener('dblclick', function (e) {
        var el = e.target.closest('.file'), k = el && el.getAttribute('data-k');
        if (k) run(k.charAt(0) === 'c' ? 'cloudDownload' : 'localEditFile', k);
    });
    document.addEventListener('contextmenu', function (e) {
        var el = e.target.closest('.file');
        e.preventDefault();
        if (el) showMenu(el.getAttribute('data-k'), e.clientX, e.clientY);
        else hideMenu();
    });
    document.addEventListener('keydown', function (e) {
        if (e.key === 'F12') native('showDevTool');
        if (e.key === 'Enter' && (e.target.id === 'name' || e.target.id === 'tag')) load();
    });
    var pick = $('pick');
    if (pick) pick.addEventListener('change', function () {
        native('getSelectSmilesAndPic', S.view === 'cloud' ? 4 : 3, pick.checked ? 1 : 0);
    });

    window.getLanguage(S.lang);
    native('setLanguage');
    renderSelection();
    load();
})();
