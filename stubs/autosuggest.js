/*
 * Stand-in for the AutoSuggest text box's client script (~/autosuggest.js).
 *
 * The box's own client script comes from another maker and is not in this repository; this file
 * is a small working replacement, written only from what AutoSuggestTextBox.RenderScript writes
 * and from the descriptions of the box's properties. It suggests entries from the declared or
 * bound items or from a list page, fills the box and its hidden SelectedText, SelectedValue and
 * SelectedIndex fields with the chosen entry, and calls the page's callback.
 */
var autosuggest_folder = (document.currentScript ? document.currentScript.src : '').replace(/[^\/]*$/, '');

/**
 * id: the input's id; items: texts or [text, value] pairs ('' when url is given); url: the list
 * page's address ending in "?", or null; onSelect(index, control): called when an entry is chosen.
 */
function autosuggest(id, items, url, onSelect) {
	var self = this;
	this.elem = document.getElementById(id);
	this.url = url;
	this.onSelect = onSelect;
	this.setItems(items || []);
	this.loaded = !url;
	// The page writes only the options that differ from the box's defaults, after this
	// constructor; these are those defaults, and every option is read when it is used.
	this.item_delimiter = ',';
	this.ajax_delimiter = '|';
	this.text_delimiter = [';', ','];
	this.bg_color = '#FFFFF0';
	this.ar_color = '#656291';
	this.text_color = '#000000';
	this.htext_color = '#F00000';
	this.hcolor = '#D6D7E7';
	this.font = 'verdana,arial,helvetica';
	this.font_size = '10px';
	this.time_out = 0;
	this.response_time = 500;
	this.entry_limit = 10;
	this.start_check = 0;
	this.limit_start = false;
	this.match_first = false;
	this.restrict_typing = false;
	this.full_refresh = false;
	// A fix for one old browser's positioning of the list over other controls: it has nothing
	// to do elsewhere, so this file reads it nowhere.
	this.use_iframe = true;
	this.use_scroll = true;
	this.use_mouse = true;
	this.no_default = true;
	this.filter_suggestions = true;
	this.fill_visible = true;
	this.read_only = false;
	this.use_dropdown_button = false;
	this.parameters = [];
	this.image = ['arrow-down.gif', 'arrow-down-d.gif', 'arrow-up.gif', 'arrow-up-d.gif',
		'drop-down.png', 'drop-down_h.png', 'drop-down_p.png'].map(function (file) { return autosuggest_folder + file; });
	this.shown = [];	// keyword indexes in the list, in their order
	this.active = -1;	// position of the highlighted row in shown
	this.top = 0;		// first row in view when there is no scroll bar
	this.request = 0;
	this.list = null;
	if (!this.elem)
		return;
	this.elem.addEventListener('keydown', function (e) { self.keyDown(e); });
	this.elem.addEventListener('beforeinput', function (e) { self.beforeInput(e); });
	this.elem.addEventListener('input', function () {
		clearTimeout(self.typing);
		self.typing = setTimeout(function () { self.suggest('typed'); }, self.response_time);
	});
	this.elem.addEventListener('blur', function () { self.hide(); });
	// read_only and the drop-down button change the page, once the page has set them.
	setTimeout(function () { self.setup(); }, 0);
}

autosuggest.prototype.setup = function () {
	var self = this;
	if (this.read_only) {
		this.elem.readOnly = true;
		this.elem.addEventListener('click', function () { self.toggle(); });
	}
	if (this.use_dropdown_button) {
		var button = document.createElement('img');
		button.src = this.image[4];
		button.alt = '';
		button.style.cssText = 'width:16px;height:' + this.elem.offsetHeight + 'px;box-sizing:border-box;'
			+ 'vertical-align:top;border:1px solid #888;cursor:pointer';
		button.addEventListener('mouseover', function () { button.src = self.image[5]; });
		button.addEventListener('mouseout', function () { button.src = self.image[4]; });
		button.addEventListener('mouseup', function () { button.src = self.image[5]; });
		button.addEventListener('mousedown', function (e) {
			e.preventDefault();
			button.src = self.image[6];
			self.elem.focus();
			self.toggle();
		});
		this.elem.parentNode.insertBefore(button, this.elem.nextSibling);
	}
};

autosuggest.prototype.setItems = function (items) {
	this.keywords = [];
	this.values = [];
	for (var i = 0; i < items.length; i++) {
		var pair = typeof items[i] == 'string' ? [items[i], items[i]] : items[i];
		this.keywords.push(pair[0]);
		this.values.push(pair[1]);
	}
};

/** Where the entry being typed starts: after the last text delimiter and the spaces after it. */
autosuggest.prototype.entryStart = function (value) {
	var start = 0;
	for (var i = 0; i < this.text_delimiter.length; i++) {
		var delimiter = this.text_delimiter[i], at = delimiter ? value.lastIndexOf(delimiter) : -1;
		if (at >= 0)
			start = Math.max(start, at + delimiter.length);
	}
	while (value.charAt(start) == ' ')
		start++;
	return start;
};

/** Keyword indexes that match the entry; all of them when all is set or nothing is filtered. */
autosuggest.prototype.matches = function (entry, all) {
	var first = [], rest = [], text = entry.toLowerCase();
	for (var i = 0; i < this.keywords.length; i++) {
		var at = all || !this.filter_suggestions ? 0 : this.keywords[i].toLowerCase().indexOf(text);
		if (at == 0 && this.match_first && !this.limit_start)
			first.push(i);
		else if (at == 0 || (at > 0 && !this.limit_start))
			rest.push(i);
	}
	return first.concat(rest);
};

/**
 * mode 'typed': after typing, once the entry has start_check characters; 'open': the arrow key
 * on a closed list; 'all': the whole list, for the drop-down button and a read-only box.
 */
autosuggest.prototype.suggest = function (mode) {
	var self = this, entry = this.elem.value.substring(this.entryStart(this.elem.value)), all = mode == 'all';
	if (mode == 'typed' && entry.length < Math.max(this.start_check, 1))
		return this.hide();
	if (this.url && (this.full_refresh || !this.loaded)) {
		if (this.fill_visible)
			this.show(this.matches(entry, all));
		else
			this.hide();
		this.fetch(function () { self.show(self.matches(entry, all)); });
	} else
		this.show(this.matches(entry, all));
};

/** GETs the list page with the parameters and takes its <listdata> as the keywords. */
autosuggest.prototype.fetch = function (done) {
	var self = this, id = ++this.request, query = [];
	for (var i = 0; i < this.parameters.length; i++) {
		var name = this.parameters[i][0], value = this.parameters[i][1];
		if (name.charAt(0) == '@') {
			var source = document.getElementById(name.substring(1)) || document.getElementsByName(name.substring(1))[0];
			name = value;
			value = source ? source.value : '';
		}
		query.push(encodeURIComponent(name) + '=' + encodeURIComponent(value));
	}
	var request = new XMLHttpRequest();
	request.open('GET', this.url + query.join('&'));
	request.onload = function () {
		if (id != self.request || request.status != 200)
			return;
		// The list page escapes its texts for XML: the parser reads them back.
		var data = request.responseXML && request.responseXML.getElementsByTagName('listdata')[0];
		var text = (data ? data.textContent : '').replace(/^[\r\n]+|[\r\n]+$/g, '');
		self.setItems((text ? text.split(self.ajax_delimiter) : []).map(function (entry) {
			var at = entry.indexOf(self.item_delimiter);
			return at < 0 ? entry : [entry.substring(0, at), entry.substring(at + self.item_delimiter.length)];
		}));
		self.loaded = true;
		done();
	};
	request.send();
};

autosuggest.prototype.show = function (shown) {
	var self = this, box = this.elem.getBoundingClientRect();
	this.shown = shown;
	this.active = this.no_default ? -1 : 0;
	this.top = 0;
	if (!shown.length)
		return this.hide();
	if (!this.list) {
		this.list = document.createElement('div');
		this.list.addEventListener('mousedown', function (e) { e.preventDefault(); });
		document.body.appendChild(this.list);
	}
	this.list.style.cssText = 'position:absolute;z-index:10000;border:1px solid #888;cursor:default;overflow-y:auto;'
		+ 'left:' + (box.left + window.scrollX) + 'px;top:' + (box.bottom + window.scrollY) + 'px;min-width:' + box.width + 'px;'
		+ 'background:' + this.bg_color + ';font-family:' + this.font + ';font-size:' + this.font_size;
	this.draw();
	if (this.use_scroll && shown.length > this.entry_limit)
		this.list.style.maxHeight = this.rows[0].offsetHeight * this.entry_limit + 'px';
	clearTimeout(this.timeOut);
	if (this.time_out > 0)
		this.timeOut = setTimeout(function () { self.hide(); }, this.time_out);
};

/** Writes the rows in view: all of them with a scroll bar, else entry_limit between arrow rows. */
autosuggest.prototype.draw = function () {
	var self = this, from = 0, to = this.shown.length, arrows = !this.use_scroll && to > this.entry_limit;
	this.list.innerHTML = '';
	this.rows = {};
	if (arrows) {
		from = this.top;
		to = this.top + this.entry_limit;
		this.list.appendChild(this.arrow(2, -1));
	}
	for (var i = from; i < to; i++) {
		var row = this.rows[i] = document.createElement('div');
		row.textContent = this.keywords[this.shown[i]];
		row.style.cssText = 'padding:1px 4px;white-space:nowrap';
		if (this.use_mouse)
			(function (i) {
				row.addEventListener('mouseover', function () { self.active = i; self.paint(); });
				row.addEventListener('mousedown', function (e) { if (e.button == 0) self.choose(i); });
			})(i);
		this.list.appendChild(row);
	}
	if (arrows)
		this.list.appendChild(this.arrow(0, 1));
	this.paint();
};

/** An arrow row in ar_color that moves the rows in view by step; image is its slot in image. */
autosuggest.prototype.arrow = function (image, step) {
	var self = this, row = document.createElement('div'), picture = document.createElement('img');
	picture.src = this.image[image];
	picture.alt = '';
	picture.style.cssText = 'width:16px;height:8px';
	row.style.cssText = 'text-align:center;line-height:0;padding:2px;background:' + this.ar_color;
	row.appendChild(picture);
	if (this.use_mouse) {
		row.addEventListener('mouseover', function () { picture.src = self.image[image + 1]; });
		row.addEventListener('mouseout', function () { picture.src = self.image[image]; });
		row.addEventListener('click', function () {
			self.top = Math.max(0, Math.min(self.shown.length - self.entry_limit, self.top + step));
			self.draw();
		});
	}
	return row;
};

autosuggest.prototype.paint = function () {
	for (var i in this.rows) {
		this.rows[i].style.color = i == this.active ? this.htext_color : this.text_color;
		this.rows[i].style.background = i == this.active ? this.hcolor : this.bg_color;
	}
};

autosuggest.prototype.move = function (step) {
	this.active = Math.max(0, Math.min(this.shown.length - 1, this.active + step));
	if (!this.rows[this.active]) {
		this.top = Math.max(0, this.active - (step > 0 ? this.entry_limit - 1 : 0));
		this.draw();
	} else
		this.paint();
	this.rows[this.active].scrollIntoView({ block: 'nearest' });
};

autosuggest.prototype.isOpen = function () {
	return this.shown.length > 0;
};

autosuggest.prototype.toggle = function () {
	if (this.isOpen())
		this.hide();
	else
		this.suggest('all');
};

autosuggest.prototype.hide = function () {
	clearTimeout(this.timeOut);
	if (this.list)
		this.list.style.display = 'none';
	this.shown = [];
	this.active = -1;
};

/** The keyword replaces the entry being typed; the hidden fields get its text, value and index. */
autosuggest.prototype.choose = function (position) {
	var index = this.shown[position], value = this.elem.value, field;
	var chosen = { SelectedText: this.keywords[index], SelectedValue: this.values[index], SelectedIndex: index };
	this.elem.value = value.substring(0, this.entryStart(value)) + this.keywords[index];
	for (var name in chosen)
		if ((field = document.getElementById(this.elem.name + '$' + name)))
			field.value = chosen[name];
	this.hide();
	if (this.onSelect)
		this.onSelect(index, this);
};

autosuggest.prototype.keyDown = function (e) {
	var open = this.isOpen();
	if (e.key == 'ArrowDown') {
		e.preventDefault();
		if (open)
			this.move(1);
		else
			this.suggest(this.read_only ? 'all' : 'open');
	} else if (e.key == 'ArrowUp' && open) {
		e.preventDefault();
		this.move(-1);
	} else if ((e.key == 'Enter' || e.key == 'Tab') && open && this.active >= 0) {
		if (e.key == 'Enter')
			e.preventDefault();
		this.choose(this.active);
	} else if (e.key == 'Escape' && open)
		this.hide();
};

/** With restrict_typing, refuses text that leaves the entry matching the start of no keyword. */
autosuggest.prototype.beforeInput = function (e) {
	var el = this.elem;
	if (!this.restrict_typing || !e.data || !this.keywords.length)
		return;
	var value = el.value.substring(0, el.selectionStart) + e.data + el.value.substring(el.selectionEnd);
	var entry = value.substring(this.entryStart(value)).toLowerCase();
	if (entry && !this.keywords.some(function (keyword) { return keyword.toLowerCase().indexOf(entry) == 0; }))
		e.preventDefault();
};
